/*
 * Unity component holding four private GameObject fields, with empty Start and Update methods.
 */
using UnityEngine;

public class NewBehaviourScript : MonoBehaviour
{

	GameObject Spark;

	GameObject Trail;

	GameObject Comet;

	GameObject Triangles;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}
