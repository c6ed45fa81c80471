/*
 * Scrolls the RawImage texture each frame by moving its uvRect origin at speedX and speedY per
 * second.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RawImage))]
public class AnimatedBackground : MonoBehaviour
{
    private RawImage rawImgComponent;
    public float speedX;
    public float speedY;

    private float xOffset;
    private float yOffset;

    void Start()
    {
        rawImgComponent = GetComponent<RawImage>();
    }

    void Update()
    {
        xOffset += speedX * Time.deltaTime;
        yOffset += speedY * Time.deltaTime;

        // Width and height are reused, so only the offset changes.
        rawImgComponent.uvRect = new Rect(xOffset, yOffset, rawImgComponent.uvRect.width, rawImgComponent.uvRect.height);   
    }
}
