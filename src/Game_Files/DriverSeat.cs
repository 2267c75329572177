/*
 * Each physics step sends the seat's WheelRotation to the parent block of each listed bearing, on
 * that bearing's side. When the seat is destroyed, an assigned CarController is told to exit.
 */
using System.Collections.Generic;
using UnityEngine;

public class DriverSeat : MonoBehaviour
{
    public List<Bearing> Bearings = new();

    public Connection Connection;
    public List<GameObject> Buttons = new();
    public float WheelRotation;
    public Transform FirstPersonCamera;
    public CarController CarController;

    private void OnDestroy()
    {
        // This only runs when a controller is assigned.
        if (CarController)
        {
            CarController.ExitCar();
        }
    }

    private void FixedUpdate()
    {
        for (int i = 0; i < Bearings.Count; i++)
        {
            Bearing Bearing = Bearings[i];
            Block Block = Bearing.ParentBlock;
            Block.SetBearingRotation(Bearing.Side, WheelRotation);
        }
    }
}
