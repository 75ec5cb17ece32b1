using UnityEngine;

public class ExcavatorScript : MonoBehaviour
{
    // Written by ResetSpeed's animation events.
    public Animator anim;

    void Awake()
    {
        if (anim == null)
        {
            anim = GetComponent<Animator>();
        }
    }
}
