/*
 * Runs a timed card reveal from a coroutine Start. After 2.5 seconds it hides the background, the
 * rotating square and two of the particle objects. Half a second later it fades the square out
 * over 0.5 seconds, then sends EndEffect to its parent and destroys itself, about 3.5 seconds in
 * all.
 */
using UnityEngine;
using System.Collections;

public class MoPlayerCardRotateEffect : MonoBehaviour
{
    [SerializeField]
    private GameObject objectBg;

    [SerializeField]
    private GameObject objectSquare;

    [SerializeField]
    private GameObject objectSquareRotate;

    [SerializeField]
    private GameObject objectParticle1;

    [SerializeField]
    private GameObject objectParticle2;

    [SerializeField]
    private GameObject objectParticleSmoke;

    private IEnumerator Start()
    {
        yield return new WaitForSeconds(2.5f);
        objectBg.SetActive(false);
        objectSquareRotate.SetActive(false);
        objectParticle1.SetActive(false);
        objectParticleSmoke.SetActive(false);
        
        yield return new WaitForSeconds(0.5f);
        TweenAlpha.Begin(objectSquare, 0.5f, 0f);
        yield return new WaitForSeconds(0.5f);
        transform.parent.SendMessage("EndEffect");

        Destroy(gameObject);
    }
}
