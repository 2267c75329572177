/*
 * Only stores a Target GameObject reference and defines no behaviour.
 */
using UnityEngine;

public class ShowIfIOS : MonoBehaviour
{
	public GameObject Target;
}
