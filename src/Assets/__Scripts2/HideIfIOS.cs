/*
 * An empty Unity component with no fields or methods, so it adds no behavior on its own.
 */
using UnityEngine;

public class HideIfIOS : MonoBehaviour 
{
	
}
