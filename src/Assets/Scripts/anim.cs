using UnityEngine;

/// <summary>
/// Unity component whose Start and Update bodies are empty, so attaching it adds no behaviour.
/// </summary>
public class anim : MonoBehaviour
{
    // Use this for initialization 
    void Start()
    {

    }

    // Update is called once per frame 
    void Update()
    {

    }
}
