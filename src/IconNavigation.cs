/*
 * Moves an Image icon toward a destination with a cosine sideways wobble, then hides it and
 * returns it to its start after timeToDisappear seconds. MoveIcon shows the image and starts two
 * coroutines that share activeTicket: one steps the icon about every 0.01 seconds while the flag
 * is set, the other clears the flag, hides the image and restores the position once the delay
 * ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;

public class IconNavigation : MonoBehaviour
{
    public Transform destination;
    [HideInInspector]
    public float timeToDisappear;

    public float amplitudeX = 8;
    public float omegaX = 1.0f;
    private float startingAmplitude;
    public float index;
    public float x;

    public float speed;

    public Vector3 startPosition;

    [SerializeField]
    private bool activeTicket = false;

    void Start()
    {
        startPosition = transform.position;
        HideAll();
    }

    public void MoveIcon()
    {
        activeTicket = true;

        DisplayAll();

        StartCoroutine(MoveIconCo());
        StartCoroutine(ResetCo());
    }

    private IEnumerator MoveIconCo() 
    {
        if (activeTicket == true && gameObject.transform.localPosition != destination.localPosition)
        {
            index += Time.deltaTime;
            if (gameObject.transform.position.y < destination.position.y) 
            {
                // The wobble is recomputed only while the icon is below the destination; above it,
                // the last x keeps being added.
                x = amplitudeX * Mathf.Cos(omegaX * index);
            }

            gameObject.transform.localPosition = Vector3.MoveTowards(gameObject.transform.localPosition, destination.localPosition, speed);

            gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x + x, gameObject.transform.localPosition.y, 0);
            
            yield return new WaitForSeconds(0.01f);

            // Each step starts a new coroutine instead of looping, so the chain ends once the
            // condition above fails.
            StartCoroutine(MoveIconCo());
        }
    }

    private IEnumerator ResetCo()
    {
        yield return new WaitForSeconds(timeToDisappear);
        activeTicket = false;
        HideAll();
        StartPos();
    }

    private void DisplayAll()
    {
        this.GetComponent<Image>().enabled = true;
    }

    private void HideAll()
    {
        this.GetComponent<Image>().enabled = false;
    }

    private void StartPos()
    {
        transform.position = startPosition;
    }
}
