/*
 * Makes a sprite draggable with the mouse and springs it back to its start. It unlocks only past a
 * level threshold. While onMove is true, Update slides it back to its starting local position.
 * OnMouseDown and OnMouseDrag make the sprite follow the cursor. Entering a trigger tagged "Item"
 * snaps it onto that object. It stays there when coins cover the price or GameManager.checkClass
 * is set.
 */
using UnityEngine;
public class DragItem : MonoBehaviour
{
    public int a;
    public int price;
    public Vector3 screenPoint;
    public Vector3 thingStartPosition;
    private Vector3 offset;
    public GameObject slot;
    public float speedMoveBack = 6f;
    public bool onMove = true;

    void Start()
    {
        // Stored in local space, so the pull-back in Update is relative to the parent.
        thingStartPosition = transform.localPosition;
        OpenSlot();
    }

    void OpenSlot(){
        // With a = 2, the item unlocks only from level 3 upward.
        if (GameManager.level>a)
        {
            GetComponent<Collider2D>().enabled = true;
            GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, 255);
        }
    }

    void Update()
    {
        if (onMove)
        {
            // Moves at most speedMoveBack units per second, so the default 6 covers 3 units in
            // half a second.
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, thingStartPosition, speedMoveBack * Time.deltaTime);
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag =="Item")
        {
            if (GameManager.checkClass == false)
            {
                if (GameManager.coin < price)
                {
                    // The snap below still runs, but onMove stays true, so Update slides the item
                    // back to its start.
                    onMove = true;
                }
                else
                {
                    onMove = false;
                    transform.position = other.gameObject.transform.position;
                }
            }
            else
            {
                onMove = false;
            }
            transform.position = other.gameObject.transform.position;
        }
    }

    void OnMouseDown()
    {
        onMove = true;
        slot =null;
        // offset keeps the grabbed point under the cursor instead of jumping the pivot to it.
        offset =transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
    }

    void OnMouseDrag()
    {
        if (onMove)
        {
            Vector3 cursorScreenPoint = new Vector3 (Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);
            Vector3 cursorPosition = Camera.main.ScreenToWorldPoint(cursorScreenPoint) + offset;
            transform.position = cursorPosition;
        }
    }
}
