using UnityEngine;

public class FlameBall : MonoBehaviour
{
    public Collider2D colliderBall;
    public AudioClip hitBr;

    void OnTriggerEnter2D(Collider2D other)
    {
        // Trigger mode after a brick hit lets the ball pass through, and any other contact makes
        // it bounce again.
        if (other.tag == "Br")
        {

            other.SendMessage("LossBr", 1);
			GameManager.instance.PlaySingle(hitBr);
            colliderBall.isTrigger = true;
        }
        else
            colliderBall.isTrigger = false;
        // Every contact queues another ResetBall five seconds later; the first to run cancels the rest.
        Invoke("ResetBall", 5);
    }

    void ResetBall()
    {
        CancelInvoke("ResetBall");
        colliderBall.isTrigger = false;
        // The parent needs a Ball whose StateBall has at least three entries.
        gameObject.transform.parent.gameObject.GetComponent<Ball>().StateBall[2].SetActive(false);
        gameObject.SetActive(false);
    }
}
