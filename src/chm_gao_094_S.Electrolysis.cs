/*
 * Drives the electrolysis animation each frame from the power supply's isON flag. With power off
 * it freezes the running ion tweens, destroys electrons still in flight and, every 0.5 s, pushes
 * ions left hanging above y 0.03 downward. With power on it moves each idle chloride ion along a
 * waypoint path, hides a pair once its odd member arrives and spawns a Cl2 effect. It also sends
 * each copper ion to its own deposit spot, then reveals a copper atom and launches an electron.
 * Gas particle effects, tube tint and the KI paper's colour window follow the shared timer, which
 * only advances while powered.
 */
using UnityEngine;
using DG.Tweening;

public partial class chm_gao_094_S
{
    // Update is called once per frame
    void Update()
    {
        #region 氯离子与铜反应
        // isFirstTD works as an edge detector: the off branch sets it on its first frame and the
        // on branch clears it on its first frame, so each once-per-switch block below runs a
        // single time per transition.
        if (!xueShengDianYuan_S.isON)
        {
            //断电：停止气体粒子和电子
            psCl2.Stop();
            psO2.Stop();
            psH2.Stop();
            gmeDaoDianDianZi1.SetActive(false);
            gmeDaoDianDianZi2.SetActive(false);
            //刚断电时，停止离子运动，并记录悬空需要下落的离子
            if (!isFirstTD)
            {
                isFirstTD = true;
                // Only ions whose tween was running are stopped and considered; DOKill(false)
                // leaves them where they are instead of jumping to the path end, so any stopped
                // above y 0.03 are flagged to fall.
                for (int i = 0; i < gmeClLiZis.transform.childCount; i++)
                {
                    // Flags are cleared first so an ion that was idle at this switch does not keep
                    // a fall request from an earlier one.
                    isNeedDown_Cl[i] = false;
                    if (DOTween.IsTweening(gmeClLiZis.transform.GetChild(i), false))
                    {
                        gmeClLiZis.transform.GetChild(i).DOKill(false);
                        if (gmeClLiZis.transform.GetChild(i).position.y > 0.03f)
                        {
                            isNeedDown_Cl[i] = true;
                        }
                    }
                }
                // Same treatment for copper ions, with flags index-aligned to the gmeCuLiZis
                // children.
                for (int i = 0; i < gmeCuLiZis.transform.childCount; i++)
                {
                    isNeedDown_Cu[i] = false;
                    if (DOTween.IsTweening(gmeCuLiZis.transform.GetChild(i), false))
                    {
                        gmeCuLiZis.transform.GetChild(i).DOKill(false);
                        if (gmeCuLiZis.transform.GetChild(i).position.y > 0.03f)
                        {
                            isNeedDown_Cu[i] = true;
                        }
                    }
                }
                //移除正在运动的电子
                for (int i = 0; i < gmeStarteFuPos.transform.childCount; i++)
                {
                    // Only electrons still tweening are destroyed, since finished ones were
                    // already hidden by their OnComplete callbacks; Destroy takes effect at the
                    // end of the frame, so child indices stay valid for the rest of this loop.
                    if (DOTween.IsTweening(gmeStarteFuPos.transform.GetChild(i), false))
                    {
                        gmeStarteFuPos.transform.GetChild(i).DOKill(false);
                        Destroy(gmeStarteFuPos.transform.GetChild(i).gameObject);
                    }
                }
            }
            //每隔0.5秒给悬空的离子一个向下的力
            timeDown += Time.deltaTime;
            // Forces come in bursts every 0.5 s rather than every frame; a flagged ion is pushed
            // on each burst while above y 0.03 and loses its flag the first time it is found at or
            // below that height.
            if (timeDown > 0.5f)
            {
                for (int i = 0; i < isNeedDown_Cl.Length; i++)
                {
                    if (isNeedDown_Cl[i])
                    {
                        if (gmeClLiZis.transform.GetChild(i).position.y > 0.03f)
                        {
                            // Each burst is one AddForce call in the default Force mode, so how
                            // far a single push moves an ion depends on the Rigidbody's mass and
                            // the physics step.
                            gmeClLiZis.transform.GetChild(i).GetComponent<Rigidbody>().AddForce(Vector3.down * 0.002f);
                        }
                        else
                        {
                            isNeedDown_Cl[i] = false;
                        }
                    }
                }
                for (int i = 0; i < isNeedDown_Cu.Length; i++)
                {
                    if (isNeedDown_Cu[i])
                    {
                        if (gmeCuLiZis.transform.GetChild(i).position.y > 0.03f)
                        {
                            gmeCuLiZis.transform.GetChild(i).GetComponent<Rigidbody>().AddForce(Vector3.down * 0.002f);
                        }
                        else
                        {
                            isNeedDown_Cu[i] = false;
                        }
                    }
                }
                // Reset to zero rather than reduced by 0.5, so any time past 0.5 s in this frame
                // is dropped.
                timeDown = 0;
            }
        }
        else
        {
            //通电：微观模式下显示导线中的电子
            if (isShowWeiGuan)
            {
                // The wire electrons are set on every powered frame, so switching views while
                // powered updates them immediately.
                gmeDaoDianDianZi1.SetActive(true);
                gmeDaoDianDianZi2.SetActive(true);
            }
            else
            {
                gmeDaoDianDianZi1.SetActive(false);
                gmeDaoDianDianZi2.SetActive(false);
            }
            //氯离子的运动
            for (int i = 0; i < gmeClLiZis.transform.childCount; i++)
            {
                // A path is planned only for a visible ion with no running tween; after power
                // returns, ions frozen mid-path get a fresh path from their current position.
                if (gmeClLiZis.transform.GetChild(i).gameObject.activeSelf && !DOTween.IsTweening(gmeClLiZis.transform.GetChild(i), false))
                {
                    // passCount counts the leading waypoints, from child 0, whose x is below the
                    // ion's x; the path then visits them in reverse, from passCount-1 down to
                    // child 0, which is always the final point. Example: four waypoints, ion x
                    // past children 0 and 1 but not 2, gives passCount 2 and path [ion, wp1, wp0].
                    int passCount = 0;
                    // Even-indexed ions use gmePosCl1 and odd-indexed ones gmePosCl2, so ions i
                    // and i+1 (i even) form a pair that ends at two different points.
                    if (i % 2 == 0)
                    {
                        //偶数氯离子沿左侧路径点运动
                        for (int j = 0; j < gmePosCl1.transform.childCount; j++)
                        {
                            // An ion already short of child 0 in x goes straight to child 0.
                            if (j == 0 && gmeClLiZis.transform.GetChild(i).position.x < gmePosCl1.transform.GetChild(0).position.x)
                            {
                                Vector3[] end = new Vector3[2];
                                end[0] = gmeClLiZis.transform.GetChild(i).position;
                                end[1] = gmePosCl1.transform.GetChild(0).position;
                                // The factor (childCount_Cl - total + i + 1) grows by 2 for each
                                // pair waiting ahead; ions are only hidden, never removed, so
                                // total stays fixed. Example: 6 ions, none reacted: pair 0/1 gets
                                // 2*timeSpeed and pair 2/3 gets 6*timeSpeed; after the first pair
                                // reacts childCount_Cl is 4 and pair 2/3 drops to 2*timeSpeed.
                                gmeClLiZis.transform.GetChild(i).DOPath(end, (childCount_Cl - gmeClLiZis.transform.childCount + i + 1) * 2 * timeSpeed, PathType.Linear, PathMode.Full3D, 10)
                                    .SetEase(Ease.Linear);
                                break;
                            }
                            // An ion past the last waypoint takes every waypoint from last to
                            // child 0; end[k] takes child count-k, so k=1 is the last child and
                            // k=count is child 0.
                            if (j == gmePosCl1.transform.childCount - 1 && gmeClLiZis.transform.GetChild(i).position.x > gmePosCl1.transform.GetChild(j).position.x)
                            {
                                Vector3[] end = new Vector3[gmePosCl1.transform.childCount + 1];
                                end[0] = gmeClLiZis.transform.GetChild(i).position;
                                for (int k = 1; k < end.Length; k++)
                                {
                                    end[k] = gmePosCl1.transform.GetChild(gmePosCl1.transform.childCount - k).position;
                                }
                                gmeClLiZis.transform.GetChild(i).DOPath(end, (childCount_Cl - gmeClLiZis.transform.childCount + i + 1) * 2 * timeSpeed, PathType.Linear, PathMode.Full3D, 10)
                                    .SetEase(Ease.Linear);
                                break;
                            }
                            if (gmeClLiZis.transform.GetChild(i).position.x > gmePosCl1.transform.GetChild(j).position.x)
                            {
                                passCount++;
                            }
                            else
                            {
                                Vector3[] end = new Vector3[passCount + 1];
                                end[0] = gmeClLiZis.transform.GetChild(i).position;
                                for (int k = 1; k < end.Length; k++)
                                {
                                    end[k] = gmePosCl1.transform.GetChild(passCount - k).position;
                                }
                                gmeClLiZis.transform.GetChild(i).DOPath(end, (childCount_Cl - gmeClLiZis.transform.childCount + i + 1) * 2 * timeSpeed, PathType.Linear, PathMode.Full3D, 10)
                                    .SetEase(Ease.Linear);
                                break;
                            }
                        }
                    }
                    else
                    {
                        //奇数氯离子沿右侧路径点运动
                        for (int j = 0; j < gmePosCl2.transform.childCount; j++)
                        {
                            if (j == 0 && gmeClLiZis.transform.GetChild(i).position.x < gmePosCl2.transform.GetChild(0).position.x)
                            {
                                Vector3[] end = new Vector3[2];
                                end[0] = gmeClLiZis.transform.GetChild(i).position;
                                end[1] = gmePosCl2.transform.GetChild(0).position;
                                // No +1 here because an odd ion's index already equals its even
                                // partner's index plus one, so both members of a pair get the same
                                // duration.
                                gmeClLiZis.transform.GetChild(i).DOPath(end, (childCount_Cl - gmeClLiZis.transform.childCount + i) * 2 * timeSpeed, PathType.Linear, PathMode.Full3D, 10)
                                    .SetEase(Ease.Linear);
                                break;
                            }
                            if (j == gmePosCl2.transform.childCount - 1 && gmeClLiZis.transform.GetChild(i).position.x > gmePosCl2.transform.GetChild(j).position.x)
                            {
                                Vector3[] end = new Vector3[gmePosCl2.transform.childCount + 1];
                                end[0] = gmeClLiZis.transform.GetChild(i).position;
                                for (int k = 1; k < end.Length; k++)
                                {
                                    end[k] = gmePosCl2.transform.GetChild(gmePosCl2.transform.childCount - k).position;
                                }
                                gmeClLiZis.transform.GetChild(i).DOPath(end, (childCount_Cl - gmeClLiZis.transform.childCount + i) * 2 * timeSpeed, PathType.Linear, PathMode.Full3D, 10)
                                    .SetEase(Ease.Linear);
                                break;
                            }
                            if (gmeClLiZis.transform.GetChild(i).position.x > gmePosCl2.transform.GetChild(j).position.x)
                            {
                                passCount++;
                            }
                            else
                            {
                                Vector3[] end = new Vector3[passCount + 1];
                                end[0] = gmeClLiZis.transform.GetChild(i).position;
                                for (int k = 1; k < end.Length; k++)
                                {
                                    end[k] = gmePosCl2.transform.GetChild(passCount - k).position;
                                }
                                gmeClLiZis.transform.GetChild(i).DOPath(end, (childCount_Cl - gmeClLiZis.transform.childCount + i) * 2 * timeSpeed, PathType.Linear, PathMode.Full3D, 10)
                                    .SetEase(Ease.Linear);
                                break;
                            }
                        }
                    }
                }
                //奇数氯离子到达终点后，与前一个氯离子结合成氯气
                if (i % 2 == 1 && gmeClLiZis.transform.GetChild(i).gameObject.activeSelf
                    && Vector3.Distance(gmeClLiZis.transform.GetChild(i).position, gmePosCl2.transform.GetChild(0).position) < 0.0001f)
                {
                    // Arrival is tested each frame against child 0 of gmePosCl2 within 0.0001;
                    // only the odd ion's arrival is checked, and its even partner is stopped and
                    // hidden wherever it is at that moment.
                    gmeClLiZis.transform.GetChild(i - 1).DOKill(false);
                    gmeClLiZis.transform.GetChild(i - 1).gameObject.SetActive(false);
                    gmeClLiZis.transform.GetChild(i).DOKill(false);
                    gmeClLiZis.transform.GetChild(i).gameObject.SetActive(false);
                    // Dropping childCount_Cl by 2 shortens the durations planned for the pairs
                    // behind.
                    childCount_Cl -= 2;
                    // Each reaction adds one Cl2 effect under gmeClAnima, which HideWeiGuan later
                    // destroys.
                    CreatCl2();
                }
            }
            //铜离子的运动
            for (int i = 0; i < gmeCuLiZis.transform.childCount; i++)
            {
                // Copper ion i always ends at child i of gmePosCuEnd and then child i of gmeCus,
                // so the three containers need matching child order.
                if (gmeCuLiZis.transform.GetChild(i).gameObject.activeSelf && !DOTween.IsTweening(gmeCuLiZis.transform.GetChild(i), false))
                {
                    // Duration is (4n - 2)*timeSpeed, where n = childCount_Cu - total + i + 1 is
                    // the ion's place among undeposited ions. Example: 4 ions, none deposited: ion
                    // 0 gets 2, ion 1 gets 6 and ion 2 gets 10 times timeSpeed; after one deposit
                    // ion 1 gets 2.
                    float t = ((childCount_Cu - gmeCuLiZis.transform.childCount + i + 1) * 4 - 2) * timeSpeed;
                    // These checks treat child 0 as the waypoint with the largest x; an ion
                    // already beyond it skips the waypoints and heads for its two end points.
                    if (gmeCuLiZis.transform.GetChild(i).position.x > gmePosCu.transform.GetChild(0).position.x)
                    {
                        Vector3[] end = new Vector3[3];
                        end[0] = gmeCuLiZis.transform.GetChild(i).position;
                        end[1] = gmePosCuEnd.transform.GetChild(i).position;
                        end[2] = gmeCus.transform.GetChild(i).position;
                        gmeCuLiZis.transform.GetChild(i).DOPath(end, t, PathType.Linear, PathMode.Full3D, 10)
                            .SetEase(Ease.Linear);
                    }
                    else if (gmeCuLiZis.transform.GetChild(i).position.x < gmePosCu.transform.GetChild(gmePosCu.transform.childCount - 1).position.x)
                    {
                        // An ion before all waypoints takes every waypoint from last to child 0
                        // plus the two end points, hence childCount + 3 slots.
                        Vector3[] end = new Vector3[gmePosCu.transform.childCount + 3];
                        end[0] = gmeCuLiZis.transform.GetChild(i).position;
                        for (int k = 1; k < end.Length - 2; k++)
                        {
                            end[k] = gmePosCu.transform.GetChild(gmePosCu.transform.childCount - k).position;
                        }
                        end[gmePosCu.transform.childCount + 1] = gmePosCuEnd.transform.GetChild(i).position;
                        end[gmePosCu.transform.childCount + 2] = gmeCus.transform.GetChild(i).position;
                        gmeCuLiZis.transform.GetChild(i).DOPath(end, t, PathType.Linear, PathMode.Full3D, 10)
                            .SetEase(Ease.Linear);
                    }
                    else
                    {
                        // passCount counts leading waypoints whose x is still greater than the
                        // ion's. With five waypoints and the ion below children 0 and 1 but not 2,
                        // the path is [ion, wp1, wp0, end i, atom i].
                        int passCount = 0;
                        for (int j = 0; j < gmePosCu.transform.childCount; j++)
                        {
                            if (gmeCuLiZis.transform.GetChild(i).position.x < gmePosCu.transform.GetChild(j).position.x)
                            {
                                passCount++;
                            }
                            else
                            {
                                Vector3[] end = new Vector3[passCount + 3];
                                end[0] = gmeCuLiZis.transform.GetChild(i).position;
                                for (int k = 1; k < end.Length - 2; k++)
                                {
                                    end[k] = gmePosCu.transform.GetChild(passCount - k).position;
                                }
                                end[passCount + 1] = gmePosCuEnd.transform.GetChild(i).position;
                                end[passCount + 2] = gmeCus.transform.GetChild(i).position;
                                gmeCuLiZis.transform.GetChild(i).DOPath(end, t, PathType.Linear, PathMode.Full3D, 10)
                                    .SetEase(Ease.Linear);
                                break;
                            }
                        }
                    }
                }
                //铜离子到达电极后析出铜，并生成电子
                if (gmeCuLiZis.transform.GetChild(i).gameObject.activeSelf
                    && Vector3.Distance(gmeCuLiZis.transform.GetChild(i).position, gmeCus.transform.GetChild(i).position) < 0.0001f)
                {
                    // Deposit is tested each frame within 0.0001 whether or not the tween is still
                    // running; the ion is hidden and its matching atom in gmeCus shown.
                    gmeCuLiZis.transform.GetChild(i).DOKill(false);
                    gmeCuLiZis.transform.GetChild(i).gameObject.SetActive(false);
                    gmeCus.transform.GetChild(i).gameObject.SetActive(true);
                    // childCount_Cu now counts undeposited ions and also drives the copper colour
                    // below.
                    childCount_Cu -= 1;
                    // One electron is spawned per deposit under gmeStarteFuPos at 0.01 scale.
                    GameObject go = Instantiate(ePrefab, gmeStarteFuPos.transform);
                    go.transform.localScale = Vector3.one * 0.01f;
                    // While ions remain, the electron moves vertically to the next atom's height
                    // and then to child i+1 of gmeCus, which expects deposits in child order;
                    // after the last deposit it goes to gmeEndFuPos. Either way it is hidden on
                    // completion, not destroyed.
                    if (childCount_Cu > 0)
                    {
                        Vector3[] ff = new Vector3[3];
                        ff[0] = gmeStarteFuPos.transform.position;
                        ff[1] = new Vector3(gmeStarteFuPos.transform.position.x, gmeCus.transform.GetChild(i + 1).position.y, gmeStarteFuPos.transform.position.z);
                        ff[2] = gmeCus.transform.GetChild(i + 1).position;
                        go.transform.DOPath(ff, 4 * timeSpeed, PathType.Linear, PathMode.Full3D, 10).OnComplete(() =>
                        {
                            go.SetActive(false);
                        });
                    }
                    else
                    {
                        go.transform.DOMove(gmeEndFuPos.transform.position, 4 * timeSpeed).OnComplete(() =>
                        {
                            go.SetActive(false);
                        });
                    }
                }
            }
            //刚通电时，生成一个电子
            if (isFirstTD)
            {
                // Runs on the first powered frame after an unpowered one; since isFirstTD starts
                // false, powering on before any unpowered frame skips this.
                isFirstTD = false;
                if (childCount_Cu > 0)
                {
                    GameObject go = Instantiate(ePrefab, gmeStarteFuPos.transform);
                    go.transform.localScale = Vector3.one * 0.01f;
                    Vector3[] ff = new Vector3[3];
                    ff[0] = gmeStarteFuPos.transform.position;
                    // childCount - childCount_Cu picks the first undeposited atom in child order,
                    // e.g. 4 atoms with 1 deposited gives child 1.
                    ff[1] = new Vector3(gmeStarteFuPos.transform.position.x, gmeCus.transform.GetChild(gmeCus.transform.childCount - childCount_Cu).position.y, gmeStarteFuPos.transform.position.z);
                    ff[2] = gmeCus.transform.GetChild(gmeCus.transform.childCount - childCount_Cu).position;
                    go.transform.DOPath(ff, 2 * timeSpeed, PathType.Linear, PathMode.Full3D, 10).OnComplete(() =>
                    {
                        go.SetActive(false);
                    });
                }
            }
            // timer only grows while powered, so the gas phases and every timer-driven colour
            // pause when power is off.
            timer += Time.deltaTime;
            // Phase one bubbles Cl2 until timer passes finalTime; the isPlaying guards stop Play
            // from restarting the effect every frame.
            if (timer <= finalTime)
            {
                if (!psCl2.isPlaying)
                {
                    psCl2.Play();
                }
            }
            else
            {
                psCl2.Stop();
                // Phase two bubbles O2 and H2 while waterDown's z scale is above 0.54, and during
                // that time waterUpL shrinks in z by 0.0005 per second.
                if (waterDown.transform.localScale.z > 0.54f)
                {
                    if (!psO2.isPlaying)
                    {
                        psO2.Play();
                    }
                    if (!psH2.isPlaying)
                    {
                        psH2.Play();
                    }
                    waterUpL.transform.localScale -= new Vector3(0, 0, 0.0005f) * Time.deltaTime;
                }
                else
                {
                    psO2.Stop();
                    psH2.Stop();
                }
            }

            // Copper alpha follows the deposited fraction: 4 atoms with 1 deposited gives t 0.25,
            // a quarter of the way from cuColor's alpha to 1; the 1f factor avoids integer
            // division.
            materialCu.color = Color.Lerp(cuColor, new Color(cuColor.r, cuColor.g, cuColor.b, 1), (gmeCus.transform.childCount - childCount_Cu) * 1f / gmeCus.transform.childCount);
        }
        // Runs in both power states; Color.Lerp clamps t to 0..1, so the tint holds at the target
        // once timer reaches finalTime, and dividing by 255 maps 0..255 values into Unity's 0..1
        // range.
        materialDown.color = Color.Lerp(startColor, new Color(150, 150, 150, 12) / 255, timer / finalTime);
        materialUpL.color = Color.Lerp(startColor, new Color(150, 150, 150, 12) / 255, timer / finalTime);
        materialUpR.color = Color.Lerp(startColor, new Color(150, 150, 150, 12) / 255, timer / finalTime);

        // The KI paper may change colour only while 5 s < timer < finalTime + 20 s of powered
        // time.
        if (timer > 5 && timer < finalTime + 20)
        {
            gmeKITestPaper.GetComponent<KITestPaper>().canChangeColor = true;
        }
        else
        {
            gmeKITestPaper.GetComponent<KITestPaper>().canChangeColor = false;
        }
        #endregion
    }
}
