/*
 * Reveals found friends one at a time: whenever num equals 1 to 5, the matching friend object gets
 * its found sprite, and at 5 finishing fades the win image in over 1.5 s and loads build index 1
 * after 5 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Friends : MonoBehaviour
{
    public int num;

    public Image win;
    public GameObject friend1;
    public GameObject friend2;
    public GameObject friend3;
    public GameObject friend4;
    public GameObject friend5;
    public Sprite p1;
    public Sprite p2;
    public Sprite p3;
    public Sprite p4;
    public Sprite p5;
    public bool foundP1;
    public bool foundP2;
    public bool foundP3;
    public bool foundP4;
    public bool foundP5;


    void Start()
    {
        foundP1 = false;
        foundP2 = false;
        foundP3 = false;
        foundP4 = false;
        foundP5 = false;
        num = 0;
        // Hidden at start so the later CrossFadeAlpha to 1 has a fully transparent image to fade
        // from.
        win.canvasRenderer.SetAlpha(0.0f);
    }

    // Update is called once per frame
    void Update()
    {
        if (num == 1)
        {
            friend1.GetComponent<SpriteRenderer>().sprite = p1;
        }
        if (num == 2)
        {
            friend2.GetComponent<SpriteRenderer>().sprite = p2;
        }
        if (num == 3)
        {
            friend3.GetComponent<SpriteRenderer>().sprite = p3;
        }
        if (num == 4)
        {
            friend4.GetComponent<SpriteRenderer>().sprite = p4;
        }
        if (num == 5)
        {
            friend5.GetComponent<SpriteRenderer>().sprite = p5;
            StartCoroutine(finishing());
        }
    }

    IEnumerator finishing()
    {
        win.CrossFadeAlpha(1.0f, 1.5f, false);
        yield return new WaitForSeconds(5f);

        // The scene is chosen by build index, so which scene opens depends on the order in the
        // build settings.
        SceneManager.LoadScene(1);
    }
}
