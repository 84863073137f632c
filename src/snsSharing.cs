/*
 * Empty MonoBehaviour; its Start, Update and ShareToFacebook bodies do nothing.
 */
using UnityEngine;

public class snsSharing : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }

    public void ShareToFacebook()
    {
    }
}
