using UnityEngine;

/// <summary>
/// No behaviour of its own is defined here.
/// </summary>
public class InstaBoard : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
