/*
 * Plays a timed card reveal as a coroutine lasting 3.5 seconds in total. After 2.5 seconds it
 * hides the background, the rotating square, the first particles and the smoke. It fades the
 * square out over the next second, then sends EndEffect to its parent and destroys its own object.
 */
using UnityEngine;
using System.Collections;

public class PlayerCardRotateEffect : MonoBehaviour
{
    [SerializeField] private GameObject objectBg;
    [SerializeField] private GameObject objectSquare;
    [SerializeField] private GameObject objectSquareRotate;
    [SerializeField] private GameObject objectParticle1;
    [SerializeField] private GameObject objectParticle2;
    [SerializeField] private GameObject objectParticleSmoke;

    IEnumerator Start ()
    {
        yield return new WaitForSeconds(2.5f);
        objectBg.SetActive(false);
        objectSquareRotate.SetActive(false);
        objectParticle1.SetActive(false);
        // objectParticle2 is left active on purpose here, so it keeps playing until this object is
        // destroyed.
        objectParticleSmoke.SetActive(false);

        yield return new WaitForSeconds(0.5f);
        TweenAlpha.Begin(objectSquare, 0.5f, 0f);

        yield return new WaitForSeconds(0.5f);
        // The parent must be told before this object is destroyed, because its SendMessage needs a
        // valid transform.
        transform.parent.SendMessage("EndEffect");

        Destroy(this.gameObject);
    }
}
