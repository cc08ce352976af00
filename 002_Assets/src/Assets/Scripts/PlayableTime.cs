/*
 * An empty MonoBehaviour: its constructor, Start and Update do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayableTime : MonoBehaviour
{
    public PlayableTime()
    {
    }

    void Start()
    {
        
    }

    void Update()
    {
        
    }
 
}
