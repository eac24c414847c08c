/*
 * Shows the shared static diamond count in this object's Text, with a leading space, refreshed
 * every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class DiamondCount : MonoBehaviour
{
    public static int diamonds;

    private Text text;

    void Awake ()
    {
		text = GetComponent<Text>();
    }

    void Update()
    {
		text.text = " " + diamonds; 
    }                   
}
