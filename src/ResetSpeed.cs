/*
 * Each public method writes a position integer for one excavator part to the Animator held by
 * excav and zeroes that part's speed float.
 */
using UnityEngine;

public class ResetSpeed : MonoBehaviour 
{
    public ExcavatorScript excav;

    public void BigArmPosition(int pos)
    {
        excav.anim.SetInteger("BigArmPosition", pos);
        excav.anim.SetFloat("BigArmSpeed", 0);

    }

   
       public void SmallArmPosition(int pos)
    {
        excav.anim.SetInteger("SmallArmPosition", pos);
        excav.anim.SetFloat("SmallArmSpeed", 0);

    }

    public void ShovelPosition(int pos)
    {
        excav.anim.SetInteger("ShovelPosition", pos);
        excav.anim.SetFloat("ShovelSpeed", 0);

    }
}
