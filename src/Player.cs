/*
 * Controls the character's jumps, landings and reactions to tagged triggers. Jump allows at most
 * two jumps, and Land, which runs on any collision, resets the count. The second jump starts the
 * spin tween and shows jumpSpName. Trigger tags change jumpCount and controllFlag: Damage knocks
 * the body loose and briefly shows dEffect, Enemy gives a bounce, and GameClear waits for the
 * landing before playing PlayerClear.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class Player : MonoBehaviour
{
    [SerializeField]
    private bool controllFlag;

    [SerializeField]
    private UISprite character;
    [SerializeField]
    private Transform body;
    [SerializeField]
    private Rigidbody2D rigid2d;
    [SerializeField]    
    private UISpriteAnimation spAnime;
    [SerializeField]
    private TweenRotation rotateAnime;
    [SerializeField]
    private int jumpCount;
    [SerializeField]
    private string jumpSpName;
    [SerializeField]
    private Vector2 jumpPower;

    [SerializeField]
    private GameObject dEffect;
    [SerializeField]
    private GameObject plaster;
    [SerializeField]
    private GameObject dust;

    [SerializeField]
    private Animation PlayerClear;


    void OnEnable()
    {
        Land();
        controllFlag = true;
        // Each enable starts from the ground state and a fixed local position of (0, -110).
        transform.localPositionXY(0f, -110f);
        body.localPositionXY(0f, 0f);
        // The {0:d2} format pads 0 to "00", giving sprite "run00_1" and prefix "run00_".
        character.spriteName = "run" + string.Format("{0:d2}", 0)+"_1";
        jumpSpName = "twojump" + string.Format("{0:d2}", 0);
        spAnime.namePrefix = "run" + string.Format("{0:d2}", 0) + "_";
    }

	public void Jump()
    {
        // A jumpCount of 2 or more blocks jumping; damage sets it to 3 for that reason.
        if (jumpCount >= 2 || !controllFlag) return;
      
        dust.SetActive(false);
        jumpCount++;
        spAnime.enabled = false;
        rigid2d.velocity = jumpPower;
        if (jumpCount == 2)
        {
            rotateAnime.enabled = true;
            character.spriteName = jumpSpName;
        }
    }

    private void Land()
    {
        // The spin tween runs only after a second jump, but any jump leaves the body to be
        // straightened here.
        if (jumpCount > 0)
        {
            rotateAnime.enabled = false;
            body.rotation = Quaternion.identity;
        }
        dust.SetActive(true);
        jumpCount = 0;
        spAnime.enabled = true;
    }

    void OnCollisionEnter2D(Collision2D c)
    {
        
        Land();
    }

    void OnTriggerEnter2D(Collider2D c)
    {
        if (c.tag.Equals("Item")) return;
        
        if (c.tag.Equals("Damage"))
        {
            // A count of 3 is above the jump limit, so no jump is possible while knocked back.
            jumpCount = 3;
            dust.SetActive(false);
            controllFlag = false;
            GetComponent<Collider2D>().isTrigger = true;
            rigid2d.fixedAngle = false;
            rigid2d.AddForceAtPosition(new Vector2(0.5f, 2f), Vector2.right, ForceMode2D.Impulse);
            dEffect.SetActive(true);
            // The effect appears at the midpoint between the player and the object that hit it.
            dEffect.transform.positionXY ( (c.gameObject.transform.position+transform.position)/2 );
            Invoke("HideEffect", 0.25f);
            return;         
        }

        if (c.tag.Equals("Enemy"))
        {
            // Leaves one jump available after the bounce, which is 1/1.25 = 0.8 of a normal jump.
            jumpCount = 1;
            rigid2d.velocity = jumpPower / 1.25f;
            return;
        }

        if (c.tag.Equals("Ignore"))
        {            
            controllFlag = false;
            return;
        }

        if (c.tag.Equals("GameOver"))
        {
            controllFlag = false;
            GetComponent<Collider2D>().isTrigger = false;
            rigid2d.fixedAngle = true;
            body.rotation = Quaternion.identity;
            transform.rotation = Quaternion.identity;
            dEffect.SetActive(false);
            plaster.SetActive(false);
            return;
        }

        if (c.tag.Equals("Fever"))
        {
            return;
        }

        if (c.tag.Equals("GameClear"))
        {
            controllFlag = false;
            StartCoroutine("AnimationCheck");
        }
    }

    IEnumerator AnimationCheck()
    {
        // The clear animation waits until Land has reset jumpCount to 0, and checks again each
        // frame.
        while (jumpCount != 0)
        {
            yield return 0;
        }
        PlayerClear.Play();
        while (PlayerClear.isPlaying)
        {
            yield return 0;
        }
    }

    private void HideEffect()
    {
        dEffect.SetActive(false);
        plaster.SetActive(true);

    }
}
