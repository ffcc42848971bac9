/*
 * Holds a sample int array and string as public fields, editable in the Unity inspector.
 */
using UnityEngine;

public class MyExampleScript : MonoBehaviour {

    public int[] intArray = {1,2,3,4,5};
    public string myString = "myString";
}
