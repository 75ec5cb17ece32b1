/*
 * Shows, hides and plays a vehicle's indicator, front-light and sound objects, and every public
 * method works on one assigned field, so that field must be set before its method runs. The two
 * indicators are handled together: turning one side on clears the other side. Indicators and
 * lights are switched by their own active flag, so each call reverses the previous one.
 */
using UnityEngine;

public class LightController : MonoBehaviour
{
    [Header(" ----------- Lights ----------- ")]
    public GameObject leftIndicator;
    public GameObject rightIndicator;
    public GameObject frontLights;

    [Header(" ----------- Sounds ----------- ")]
    public AudioSource reverseSound;
    public AudioSource brakeSound;
    public AudioSource wiperSound;
    public AudioSource hornSound;
    public AudioSource radioChatter;

    /// <summary>
    /// Flips the left indicator and then always clears the right one. For example, with both on
    /// from doubleIndicators, a call turns left off and leaves right off, so both end off.
    /// </summary>
    public void leftIndOn()
    {
        leftIndicator.SetActive(!leftIndicator.activeSelf);
        rightIndicator.SetActive(false);
    }

    /// <summary>
    /// Mirror of leftIndOn: flips the right indicator and clears the left one.
    /// </summary>
    public void rightIndOn()
    {
        rightIndicator.SetActive(!rightIndicator.activeSelf);
        leftIndicator.SetActive(false);
    }

    // Turns both indicators on, or both off when both are already on.
    public void doubleIndicators()
    {
        bool bothOn = leftIndicator.activeSelf && rightIndicator.activeSelf;
        leftIndicator.SetActive(!bothOn);
        rightIndicator.SetActive(!bothOn);
    }

    public void frontLightsToggle()
    {
        frontLights.SetActive(!frontLights.activeSelf);
    }

    public void playReverseSound()
    {
        reverseSound.Play();
    }

    public void playBrakeSound()
    {
        brakeSound.Play();
    }

    public void playWiperSound()
    {
        wiperSound.Play();
    }

    public void playHornSound()
    {
        hornSound.Play();
    }

    public void playRadioChatter()
    {
        radioChatter.Play();
    }
}
