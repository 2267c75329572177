using UnityEngine;

public class WheelRotation : MonoBehaviour
{
    
    public DriverSeat DriverSeat;
    Transform Styrspak;

    Quaternion RotA;
    Quaternion RotB;

    public float RotSpeed = 1f;

    // Start is called before the first frame update
    void Start()
    {
        Styrspak = transform;
        // Full lock is 30 degrees about local Y; negative input turns to +30 and positive input to
        // -30.
        RotA = Quaternion.Euler(0f, 30f, 0f);
        RotB = Quaternion.Euler(0f, -30f, 0f);
    }

    // Update is called once per frame
    void Update()
    {
        //if middle
        if (DriverSeat.WheelRotation == 0f)
        { 
            // Each frame closes a fraction of the remaining angle. At 60 fps with RotSpeed 1 that
            // fraction is about 1/60, so the wheel eases toward the target. At t >= 1 it snaps
            // there.
            Styrspak.localRotation = Quaternion.Slerp(Styrspak.localRotation, Quaternion.identity, Time.deltaTime * RotSpeed);
        }
        //if left
        else if (DriverSeat.WheelRotation < 0f)
        { 
            Styrspak.localRotation = Quaternion.Slerp(Styrspak.localRotation, RotA, Time.deltaTime * RotSpeed);
        }
        //if right
        else if (DriverSeat.WheelRotation > 0f)
        { 
            Styrspak.localRotation = Quaternion.Slerp(Styrspak.localRotation, RotB, Time.deltaTime * RotSpeed);
        }

    }

}
