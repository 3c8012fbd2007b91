/*
 * Animates a small flock of bird sprites across a horizontal band while a city is shown. The
 * constructor fixes two endpoints half a width either side of centre. EnterCity starts one shared
 * looping coroutine on the main runner, and ExitCity stops it and destroys the birds. Each cycle
 * waits, spawns new child birds, then slides the whole group from one endpoint to the other while
 * each bird drifts slowly toward its own target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BridEntity
{
    Transform transform;
    Vector3 pos2;
    Vector3 pos1;
    IEnumerator bridMoveCoroutine;
    Dictionary<Transform, Vector3> brids;

    public BridEntity(Transform tran, float w)
    {
        this.transform = tran;
        // Endpoints keep the transform's current local y and a slight negative z; e.g. w = 10
        // gives x of -5 and 5.
        pos1 = new Vector3(-w * 0.5f, transform.localPosition.y, -0.001f);
        pos2 = new Vector3(w * 0.5f, transform.localPosition.y, -0.001f);
        brids = new Dictionary<Transform, Vector3>();
        // The enumerator is created once and reused, so isRunner keeps EnterCity and ExitCity from
        // starting it twice or stopping it when idle.
        bridMoveCoroutine = BridMoveCoroutine();
        isRunner = false;
        scale = tran.localScale.x;
    }

    bool isRunner;
    float scale;
    public void EnterCity()
    {
        if (!isRunner)
        {
            isRunner = true;
            GameRunner.CurrMainRunner.StartCoroutine(bridMoveCoroutine);
        }
    }

    public void ExitCity()
    {
        if (isRunner)
        {
            isRunner = false;
            GameRunner.CurrMainRunner.StopCoroutine(bridMoveCoroutine);
            CleanBrid();
        }
    }

    IEnumerator BridMoveCoroutine()
    {
        while (true)
        {
            // Unscaled timing keeps the flock moving when Time.timeScale changes. The integer
            // Range yields a pause of 1 to 9 whole seconds.
            yield return new WaitForSecondsRealtime(Random.Range(1, 10));
            CreateBrid();
            Vector3 startPos;
            Vector3 tarPos;
            if (Random.Range(0, 2) == 0)
            {
                startPos = pos1;
                tarPos = pos2;
                // Flying from pos1 to pos2 mirrors the group on x; the birds are children, so they
                // flip with it.
                transform.localScale = new Vector3(-scale, scale, scale);
            }
            else
            {
                tarPos = pos1;
                startPos = pos2;
                transform.localScale = new Vector3(scale, scale, scale);
            }

            float v1 = Random.Range(-2f, 2f);
            // Opposite offsets tilt the path: v1 = 1.5 starts the flight 1.5 above the band and
            // ends it 1.5 below.
            startPos += new Vector3(0, v1, 0);
            tarPos += new Vector3(0, -v1, 0);
            float time0 = Time.unscaledTime;
            float spTime = Random.Range(5f, 10f);
            while (true)
            {
                // Lerp clamps the fraction to 1, so once elapsed time reaches spTime the position
                // equals tarPos exactly and the flight ends; e.g. 3.5 s into a 7 s flight puts the
                // group halfway.
                float v = (Time.unscaledTime - time0) / spTime;
                Vector3 v2 = Vector3.Lerp(startPos, tarPos, v);
                transform.localPosition = v2;
                if (v2 == tarPos)
                {
                    CleanBrid();
                    break;
                }
                foreach (var tran in brids.Keys)
                {
                    // Each frame a bird moves a fixed fraction of its remaining gap, about 0.0017
                    // at 60 fps, which gives a slow eased drift.
                    v2 = Vector3.Lerp(tran.localPosition, brids[tran], Time.unscaledDeltaTime * 0.1f);
                    tran.localPosition = v2;
                }
                yield return new WaitForEndOfFrame();
            }
        }
    }

    void CreateBrid()
    {
        CleanBrid();
        for (int i = Random.Range(3, 8); i > 0; i--)
        {
            Transform tran = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("Prefab/brid" + Random.Range(1, 3))).transform;
            tran.SetParent(transform);
            tran.localScale = Vector3.one;
            Vector3 v = new Vector3(Random.Range(-1.3f, 1.3f), Random.Range(-0.3f, 0.3f), 0);
            tran.localPosition = v;
            v = v + new Vector3(Random.Range(-2f, 2f), Random.Range(-2f, 2f), 0);
            brids.Add(tran, v);
        }
    }

    void CleanBrid()
    {
        foreach (var tran in brids.Keys)
        {
            GameObject.Destroy(tran.gameObject);
        }
        brids.Clear();
    }
}
