/*
 * Launches a coin with a random 2D impulse, depth drift and spin. When anything under a tank
 * touches it, the coin adds a random number of coins to PlayerPrefs and removes itself.
 */
using UnityEngine;

public class Coin : MonoBehaviour
{
    public string coinsPrefs = "CoinsCount";
    public GameObject pickupSound;
    public ParticleSystem fadeParticle;
    public Rigidbody2D r;
    public AnimationCurve translateCurve;
    public int minAddCoins = 3, maxAddCoins = 6;
    public float speed = 1;
    float z, y;
    public Vector2 zForce;
    public Vector2 yTorque;
    /// <summary>
    /// x to y bounds the horizontal impulse and z to w bounds the vertical impulse.
    /// </summary>
    public Vector4 twoDForce;
    float t;

    void Start()
    {
        if (!r)
        {
            r = GetComponent<Rigidbody2D>();
        }
        r.AddForce(new Vector2(Random.Range(twoDForce.x, twoDForce.y), Random.Range(twoDForce.z, twoDForce.w)), ForceMode2D.Impulse);
        z = Random.Range(zForce.x, zForce.y);
        y = Random.Range(yTorque.x, yTorque.y);
    }

    void Update()
    {
        t += Time.deltaTime * speed;
        // This step is not scaled by deltaTime, so the curve value times z is moved along local z
        // on each frame.
        transform.Translate(0, 0, translateCurve.Evaluate(t) * z);
        transform.Rotate(y * Time.deltaTime, 0, 0);
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.transform.GetComponentInParent<TankController>())
        {
            fadeParticle.Play();
            // The particle is detached so the fade keeps playing after the coin is destroyed; it
            // is removed 5 seconds later.
            fadeParticle.transform.parent = null;
            // Integer Random.Range excludes the maximum, so the defaults of 3 and 6 add between 3
            // and 5 coins.
            PlayerPrefs.SetInt(coinsPrefs, PlayerPrefs.GetInt(coinsPrefs) + Random.Range(minAddCoins, maxAddCoins));
            Instantiate(pickupSound, transform.position, transform.rotation);
            Object.DestroyObject(this.gameObject);
            Object.DestroyObject(fadeParticle.gameObject, 5);
        }
    }
}
