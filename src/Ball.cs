/*
 * Runs one ball in a 2D brick-breaking game. The ball waits until a tap launches it, gets a
 * vertical kick when it moves too flatly, bounces off the paddle at an angle set by where it hit,
 * and reacts to each tagged object it hits. `Bar.instance.listGo` holds the balls in play, and
 * whenever removing this ball leaves that list empty, `Bar` spawns a new one. Power-ups all begin
 * with `SpeedBall` and queue it again for five seconds later.
 */
using System.Collections.Generic;
using UnityEngine;

public class Ball : MonoBehaviour {
    public float speed;
    public float timerKick;
    public GameObject coll;
    public GameObject star;
    public GameObject die;
    public Rigidbody2D rig;
    public bool CheckRun;
    public int dameBall = 1;

    public GameObject[] StateBall;

    public AudioClip dieMusic;
    public AudioClip hitBar;
    public AudioClip hitBr;
    public AudioClip hitWall;
    public AudioClip hitBr1;

    void Start() {
        // A ball spawned on the paddle waits there (CheckRun false) until a tap launches it.
        if (CheckRun) {
            ResetVeloBall();
        }
    }

    void FixedUpdate() {
        if (transform.position.y > 7) {
            // An escaped ball leaves the paddle's list as one on the floor does.
            Bar.instance.listGo.Remove(gameObject);
            if (Bar.instance.listGo.Count == 0) {
                Bar.instance.InstatieBall();
            }
            Destroy(gameObject);
        }
        // Only the first touch counts, and only when it lifts.
        bool Tap = Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended;
        // Once the vertical speed stays under 0.4 for more than a second, each physics step adds
        // 0.7 away from zero. For example, a vertical speed of 0.1 becomes 0.8, which leaves the
        // band and resets the timer. A vertical speed of exactly zero is pushed downward.
        if (Mathf.Abs(rig.velocity.y) < 0.4f && CheckRun) {
            timerKick += Time.deltaTime;
            if (timerKick > 1) {
                if (rig.velocity.y > 0) {
                    rig.velocity = new Vector2(rig.velocity.x, rig.velocity.y + 0.7f);
                } else {
                    rig.velocity = new Vector2(rig.velocity.x, rig.velocity.y - 0.7f);
                }
            }
        } else {
            timerKick = 0;
        }
        // The `timeScale` check stops a tap from launching the ball while the game is paused.
        if (Tap && !CheckRun && Time.timeScale > 0) {
            ResetVeloBall();
        }
    }

    public void ResetVeloBall() {
        speed = 4;
        CheckRun = true;
        // One random angle between 45° and 135°, so the ball leaves upward at the set speed.
        float angle = Random.Range(0.25f * Mathf.PI, 0.75f * Mathf.PI);
        rig.velocity = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * speed;
    }

    float hitFactor(Vector2 ballPos, Vector2 racketPos, float racketWidth) {
        // This is the ball's horizontal offset from the paddle centre as a fraction of the paddle
        // width. A ball 0.5 right of centre on a paddle 2 wide gives 0.25, so the bounce direction
        // is (0.25, 1) normalized. A centred hit goes straight up.
        return (ballPos.x - racketPos.x) / racketWidth;
    }

    void OnCollisionEnter2D(Collision2D col) {
        if (col.gameObject.name == "Bar") {
            GameManager.instance.PlaySingle(hitBar);
            // While `Bar.checkNC` is set, a paddle hit clears `CheckRun`. That stops the stall
            // kick, and the next tap relaunches the ball through `ResetVeloBall`.
            if (Bar.checkNC) {
                CheckRun = false;
            } else {
                float x = hitFactor(transform.position, col.transform.position, ((BoxCollider2D)col.collider).size.x);
                Vector2 dir = new Vector2(x, 1).normalized;
                rig.velocity = dir * speed;
            }
        }
        if (col.gameObject.tag == "Floor") {
            GameManager.instance.PlaySingle(dieMusic);
            Instantiate(die, transform.position, Quaternion.identity);
            // The ball leaves the list now but is destroyed 0.1 s later, so any replacement
            // appears at once.
            Bar.instance.listGo.Remove(gameObject);
            if (Bar.instance.listGo.Count == 0) {
                Bar.instance.InstatieBall();
            }
            Destroy(gameObject, 0.1f);
        }
        if (col.gameObject.tag == "Br") {
            col.gameObject.SendMessage("LossBr", dameBall);
            // The damage message is sent first, so this check reads the brick's life after the
            // hit.
            if (col.gameObject.GetComponent<Brick>().lifeBr < 1) {
                GameManager.instance.PlaySingle(hitBr);
            } else {
                Instantiate(star, col.gameObject.transform.position, Quaternion.identity);
                GameManager.instance.PlaySingle(hitBr1);
            }
        }
        if (col.gameObject.tag == "sheld") {
            GameManager.instance.PlaySingle(hitWall);
            // The shield is hidden 0.3 s after the hit.
            DG.Tweening.DOVirtual.DelayedCall(0.3f, () => {
                col.gameObject.SetActive(false);
            });
        }
        if (col.gameObject.tag == "Wall") {
            GameManager.instance.PlaySingle(hitWall);
        }
        if (col.gameObject.tag == "gear") {
            col.gameObject.GetComponent<GearBrick>().GearAnimation();
            GameManager.instance.PlaySingle(hitWall);
        }
        if (col.gameObject.tag == "light") {
            GameManager.instance.PlaySingle(hitBar);
            col.gameObject.GetComponent<LightBrick>().ChangeLight();
        }
    }

    /// <summary>
    /// Scale goes from the reset value of 1.2 to 1.5 until the queued reset.
    /// </summary>
    public void BigBall() {
        SpeedBall();
        transform.localScale += new Vector3(0.3f, 0.3f, 0);
        Invoke("SpeedBall", 5);
    }

    public void SlowBall() {
        // `speed` reaches the velocity only on the next paddle bounce, because the current
        // velocity is not rescaled here.
        SpeedBall();
        speed -= 2;
        Invoke("SpeedBall", 5);
    }

    public void FastBall() {
        SpeedBall();
        speed += 2;
        StateBall[3].SetActive(true);
        Invoke("SpeedBall", 5);
    }

    public void BallBlue() {
        SpeedBall();
        dameBall += 1;
        StateBall[1].SetActive(true);
        Invoke("SpeedBall", 5);
    }

    public void BallBlack() {
        SpeedBall();
        // On top of the reset value of 1, this gives a damage of 3 per brick hit.
        dameBall += 2;
        StateBall[0].SetActive(true);
        Invoke("SpeedBall", 5);
    }

    /// <summary>
    /// Every power-up calls this first, so effects never stack, and an earlier power-up's pending
    /// reset is cancelled so it cannot cut a newer one short.
    /// </summary>
    public void SpeedBall() {
        CancelInvoke("SpeedBall");
        speed = 4;
        dameBall = 1;
        transform.localScale = new Vector3(1.2f, 1.2f, 0);
        StateBall[0].SetActive(false);
        StateBall[1].SetActive(false);
        StateBall[3].SetActive(false);
    }
}
