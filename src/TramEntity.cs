/*
 * Animates decorative trams across the city. The constructor hides child trams "1" and "2" and
 * places endpoints at plus and minus w/2, at the first tram's height. One endless coroutine waits
 * 1 to 5 seconds, picks a tram and a direction at random, slides the tram across over 3 to 6
 * seconds, then hides it. EnterCity and ExitCity start and stop that single coroutine on
 * GameRunner.CurrMainRunner, and it runs on unscaled time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class TramEntity
{
    private Transform tram1;
    private Transform tram2;
    private Vector3 pos2, pos1;
    private IEnumerator tramMoveCoroutine;

    public TramEntity(Transform tran, float w)
    {
        tram1 = tran.Find("1");
        tram2 = tran.Find("2");
        tram1.gameObject.SetActive(false);
        tram2.gameObject.SetActive(false);
        pos1 = new Vector3(-w * 0.5f, tram1.localPosition.y);
        pos2 = new Vector3(w * 0.5f, tram1.localPosition.y);
        // The enumerator is created once, so stopping and restarting it resumes from its last
        // yield rather than from the start.
        tramMoveCoroutine = TramMoveCoroutine();
    }

    public void EnterCity()
    {
        GameRunner.CurrMainRunner.StartCoroutine(tramMoveCoroutine);
    }

    public void ExitCity()
    {
        GameRunner.CurrMainRunner.StopCoroutine(tramMoveCoroutine);
    }


    private IEnumerator TramMoveCoroutine()
    {
        while (true)
        {
            // The integer Range excludes its upper bound, so the wait is 1 to 5 whole seconds.
            int mode = UnityEngine.Random.Range(1, 6);

            yield return new WaitForSecondsRealtime(mode);
            Transform tram;
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                tram = tram1;
            }
            else
            {
                tram = tram2;
            }
            tram.gameObject.SetActive(true);
            Vector3 startPos, tarPos;
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                startPos = pos1;
                tarPos = pos2;
            }
            else
            {
                tarPos = pos1;
                startPos = pos2;
            }

            float t = UnityEngine.Time.unscaledTime;
            float spT = UnityEngine.Random.Range(3f, 6f);
            while (true)
            {
                // Lerp clamps the fraction at 1, so once spT seconds have passed the tram sits on
                // tarPos and Unity's approximate Vector3 == ends the crossing.
                Vector3 pos = UnityEngine.Vector3.Lerp(startPos, tarPos,(UnityEngine.Time.unscaledTime - t) / spT);
                tram.localPosition = pos;
                if (pos == tarPos)
                {
                    tram.gameObject.SetActive(false);
                    break;
                }
                yield return new WaitForEndOfFrame();
            }
        }
    }
}
