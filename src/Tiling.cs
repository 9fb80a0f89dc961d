/*
 * Extends a repeating background sprite as the camera nears an edge of it that has no neighbour.
 * It clones itself one sprite width to that side under the same parent and marks that side filled.
 * It also marks the clone's facing side filled so the clone does not tile back. Clones carry this
 * component, so tiling carries on as the camera moves.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class Tiling : MonoBehaviour
{
    public int offsetX = 2;

    // check if we have sprites on either side to avoid duplication
    public bool hasARightSprite;
    public bool hasALeftSprite;

    // flag if we need to reverse
    public bool reverseScale;

    private float spriteWidth;
    private Camera cam;
    private Transform myTransform;

    private void Awake()
    {
        cam = Camera.main;
        myTransform = transform;
    }

    void Start()
    {
        SpriteRenderer spriteRender = GetComponent<SpriteRenderer>();
        spriteWidth = spriteRender.sprite.bounds.size.x;
    }

    // Update is called once per frame
    void Update()
    {
        if (!hasALeftSprite || !hasARightSprite)
        {
            // Half the visible width of an orthographic camera, since orthographicSize is half the
            // height, scaled by the aspect ratio. For example, size 5 at 1920×1080 gives about 8.9
            // units.
            float cameraHorizontalExtend = cam.orthographicSize * Screen.width / Screen.height;

            float rightEdge = myTransform.position.x + spriteWidth / 2 - cameraHorizontalExtend;
            float leftEdge = myTransform.position.x - spriteWidth / 2 + cameraHorizontalExtend;

            // rightEdge is the camera x at which the view's right side reaches this sprite's right
            // end. offsetX makes the clone appear that many units earlier.
            if (cam.transform.position.x >= rightEdge - offsetX && !hasARightSprite)
            {
                MakeSprite(1);
                hasARightSprite = true;
            }
            else if (cam.transform.position.x <= leftEdge + offsetX && !hasALeftSprite)
            {
                MakeSprite(-1);
                hasALeftSprite = true;
            }
        }
    }

    private void MakeSprite(int direction)
    {
        Vector3 spriteTransform = new Vector3(myTransform.position.x + spriteWidth * direction, myTransform.position.y, myTransform.position.z);
        Transform spriteClone = Instantiate(myTransform, spriteTransform, myTransform.rotation);
        if (reverseScale)
        {
            spriteClone.localScale = new Vector3(spriteClone.localScale.x * -1, spriteClone.localScale.y, spriteClone.localScale.z);
        }

        spriteClone.parent = myTransform.parent;

        if (direction > 0)
        {
            spriteClone.GetComponent<Tiling>().hasALeftSprite = true;
        }
        else
        {
            spriteClone.GetComponent<Tiling>().hasARightSprite = true;
        }
    }
}
