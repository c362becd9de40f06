using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Leafs : MonoBehaviour
{
    public Image lost;
    GameObject temp;

    // Start is called before the first frame update
    void Start()
    {
        lost.canvasRenderer.SetAlpha(0.0f);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void DestroyLeaf(int totalTurns) {
        // At zero or fewer turns the last leaf, named Hoja, is hidden and the loss sequence
        // starts.
        if (totalTurns <= 0)
        {
            if (GameObject.Find("Hoja"))
                temp = GameObject.Find("Hoja");
            StartCoroutine(finishing());
        }
        else
        {
            // Leaves are named "Hoja (n)"; turn count n hides leaf n.
            if (GameObject.Find("Hoja (" + totalTurns + ")"))
                temp = GameObject.Find("Hoja (" + totalTurns + ")");
        }
        // If no leaf was found, temp keeps the previously hidden leaf, or is null on the first
        // call.
        temp.SetActive(false);
    }

    public void CreateLeaf(int totalTurns)
    {
        // With n turns "Hoja" .. "Hoja (n-1)" show; hidden leaves are found among the children.
        GameObject temp2 = transform.Find("Hoja (" + (totalTurns - 1) + ")").gameObject;
        temp2.SetActive(true);
    }

    IEnumerator finishing()
    {
        lost.CrossFadeAlpha(1.0f, 1.5f, false);
        yield return new WaitForSeconds(5f);

        SceneManager.LoadScene(1);
    }
}
