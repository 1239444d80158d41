/*
 * Moves a shot along its local up axis and resolves what it hits. enemyBullet picks the shooting
 * side, whose singleton supplies the accuracy stat and power in Start; the opponent takes the
 * effects. Trigger hits on a head kill outright and on a body deal power damage. Physical
 * collisions knock off hats and weapons, cancel against another bullet, or leave a ground effect,
 * and each handled contact destroys the bullet.
 */
using UnityEngine;

public class bullet : MonoBehaviour
{
    public bool enemyBullet;
    public float speed;
    public int power;
    public int rot;
    public GameObject hit;
    public GameObject[] effect; // bang in the body , on the ground,metal ,

    void Start()
    {
        if (!enemyBullet)
        {
            // Integer division: stat values below 10 give 0, and 10 to 19 give 1.
            rot = (Player.Instance.stats[1] / 10);
            power = Player.Instance.power;
        }
        else
        {
            rot = (Enemy.Instance.stats[1] / 10);
            power = Enemy.Instance.power;
        }


        float ra = Random.Range(-10f, 10f);
        // Spread: ra is up to ±10, so rot 0 turns the shot up to ±13 degrees and rot 1 only up to
        // ±3.
        float kof = (1.3f - rot) * ra;
        gameObject.transform.Rotate(Vector3.forward * kof);
    }

    void Update()
    {

        // Local-space move, so the Start rotation steers the whole flight.
        transform.Translate(Vector2.up * speed * Time.deltaTime);
        // check bullet small map
        Vector3 pos = transform.position;
        if (pos.x > 14f || pos.x < -14)
        {
            Destroy(this.gameObject);
        }

    }

    void OnTriggerEnter2D(Collider2D col)
    {
        // A head hit calls Death and then DeathDrop on the struck part for the opposing side.
        if (col.gameObject.tag == ("head"))
        {

            if (!enemyBullet)
            {
                Enemy.Instance.Death();
                Enemy.Instance.DeathDrop(col.gameObject);
            }
            else
            {
                Player.Instance.Death();
                Player.Instance.DeathDrop(col.gameObject);
            }

            Hit(col.gameObject);
            Destroy(this.gameObject);

        }

        if (col.gameObject.tag == "body")
        {
            if (!enemyBullet)
            {
                // Only body hits use power; the damage goes to the side opposite the shooter.
                Enemy.Instance.Hit(power, col.gameObject);
            }
            else
            {
                Player.Instance.Hit(power, col.gameObject);
            }
            Hit(col.gameObject);
            Destroy(this.gameObject);
        }
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.tag == "hat")
        {
            AudioControll.Instance.SoundPlay(2);
            hat(col.gameObject);

            Destroy(this.gameObject);
        }
        // Both bullets get this message; the player's one alone handles the clash.
        if (col.gameObject.tag == "bullet" && !enemyBullet)
        {
            AudioControll.Instance.SoundPlay(4);
            GameObject obj = Instantiate(effect[3], transform.position, Quaternion.identity);
            Destroy(obj, 2.0f);
            Destroy(col.gameObject);
            Destroy(this.gameObject);
        }
        if (col.gameObject.tag == "weapon" && !enemyBullet)
        {
            AudioControll.Instance.SoundPlay(4);
            GameObject obj = Instantiate(effect[3], transform.position, Quaternion.identity);
            Destroy(obj, 2.0f);
            // Shooting the enemy's weapon empties its ammo and knocks the weapon loose.
            Enemy.Instance.ammo = 0;
            hat(col.gameObject);
            Destroy(this.gameObject);
        }

        if (col.gameObject.tag == "body")
        {
            if (!enemyBullet)
            {
                Enemy.Instance.DeathDrop(col.gameObject);
            }
            else
            {
                Player.Instance.DeathDrop(col.gameObject);
            }

            Hit(col.gameObject);

            Destroy(this.gameObject, 0.1f);
        }

        if (col.gameObject.tag == ("ground"))
        {
            AudioControll.Instance.SoundPlay(1);
            // The ground effect is spawned turned -90 degrees about x and removed after 3 s.
            GameObject obj = Instantiate(effect[2], transform.position, Quaternion.Euler(-90, 0, 0));
            Destroy(obj, 3.0f);
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Switches the struck piece's Rigidbody2D to dynamic so physics moves it, then applies a
    /// relative impulse and a spin. Enemy bullets mirror both, using (-2, 1) and -1 instead of (2,
    /// 1) and 1.
    /// </summary>
    void hat(GameObject obj)
    {
        if (!enemyBullet)
        {
            obj.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
            obj.GetComponent<Rigidbody2D>().AddRelativeForce(new Vector2(2, 1), ForceMode2D.Impulse);
            obj.GetComponent<Rigidbody2D>().AddTorque(1, ForceMode2D.Impulse);
        }
        else
        {
            obj.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
            obj.GetComponent<Rigidbody2D>().AddRelativeForce(new Vector2(-2, 1), ForceMode2D.Impulse);
            obj.GetComponent<Rigidbody2D>().AddTorque(-1, ForceMode2D.Impulse);
        }
    }

    void Hit(GameObject obj)
    {
        // The mark sits 0.1 above the bullet and is parented to the struck object so it moves with
        // it; one sorting order higher draws it on top.
        GameObject hitIn = Instantiate(hit, new Vector3(transform.position.x, transform.position.y + 0.1f, transform.position.z), transform.rotation);
        hitIn.transform.parent = obj.transform;
        hitIn.GetComponent<SpriteRenderer>().sortingOrder = obj.GetComponent<SpriteRenderer>().sortingOrder + 1;
        // Body hits use effect[0] and any other part, such as a head, uses effect[1]; both effects
        // are removed after 2 s.
        if (obj.tag == "body")
        {
            GameObject bangA = Instantiate(effect[0], transform.position, obj.transform.rotation);
            Destroy(bangA, 2.0f);
        }
        else
        {
            GameObject bangA = Instantiate(effect[1], transform.position, obj.transform.rotation);
            Destroy(bangA, 2.0f);
        }

        if (!enemyBullet)
        {
            AudioControll.Instance.Hit();
        }
        else
        {
            AudioControll.Instance.HitEnemy();
        }
    }
}
