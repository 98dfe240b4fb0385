/*
 * Plays a Unity scene animation that starts and stops with the isLinked flag on
 * chm_gao_092_S._instance. Update checks that flag every frame and uses isFirstTD so that each
 * switch between linked and unlinked is acted on only once. On linking, the Animator runs at
 * animatorSpeed and DOTween moves the children of several groups toward matching end positions. On
 * unlinking, the Animator freezes and the copper electron tweens pause. CreatLiZi spawns one
 * prefab and tweens it to the next indexed end slot.
 */
using UnityEngine;
using DG.Tweening;

public class WeiGuanAnima_092 : MonoBehaviour
{
    public GameObject[] gmeZns;
    public GameObject prefabZnLiZi;
    public GameObject gmeFreeZn;
    public GameObject gmeFreeZnEndPos;
    int indexZn;
    public GameObject gmeCus;
    public GameObject prefabDianZi;
    public GameObject gmeFreeCu;
    public GameObject gmeFreeCuEndPos;
    int indexCu;
    public GameObject gmeDianZi_Cu, gmeDianZi_Zn;
    public GameObject gmeFreeLiZi_Zn, gmeFreeLiZi_Cu, gmeFreeEndPos_Zn, gmeFreeEndPos_Cu;
    public GameObject gmeClStartPos1, gmeClStartPos2, gmeKStartPos1, gmeKStartPos2;
    public GameObject gmeClEndPos, gmeKEndPos;
    public GameObject prefabCl, prefabK;
    public GameObject gmeClLiZis, gmeKLiZis;
    int indexCl, indexK;
    Animator animator;
    public float animatorSpeed;
    public GameObject message;
    /// <summary>
    /// Starts false, so the linked branch first runs only after an unlinked frame has set this
    /// true.
    /// </summary>
    bool isFirstTD;

    // Use this for initialization
    void Start()
    {
        animator = gameObject.GetComponent<Animator>();
        // Holds the animation frozen until the first link.
        animator.speed = 0;
        message.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // Each branch flips isFirstTD itself, so a steady flag value does no work after the first
        // frame.
        if (chm_gao_092_S._instance.isLinked)
        {
            if (isFirstTD)
            {
                isFirstTD = false;
                animator.speed = animatorSpeed;
                if (chm_gao_092_S._instance.isShowWeiGuan)
                {
                    // The electron groups are shown only when isShowWeiGuan is set, but the
                    // unlinked branch always hides them.
                    gmeDianZi_Cu.SetActive(true);
                    gmeDianZi_Zn.SetActive(true);
                }
                for (int i = 0; i < gmeFreeZn.transform.childCount; i++)
                {
                    // Skipping children that are already tweening keeps a relink from restarting
                    // their moves. Child i goes to child i of the end group, so each end group
                    // needs at least as many children.
                    if (!DOTween.IsTweening(gmeFreeZn.transform.GetChild(i)))
                    {
                        gmeFreeZn.transform.GetChild(i).DOMove(gmeFreeZnEndPos.transform.GetChild(i).position, 4);
                    }
                }
                for (int i = 0; i < gmeFreeCu.transform.childCount; i++)
                {
                    if (!DOTween.IsTweening(gmeFreeCu.transform.GetChild(i)))
                    {
                        gmeFreeCu.transform.GetChild(i).DOMove(gmeFreeCuEndPos.transform.GetChild(i).position, 4);
                    }
                }
                for (int i = 0; i < gmeFreeLiZi_Zn.transform.childCount; i++)
                {
                    if (!DOTween.IsTweening(gmeFreeLiZi_Zn.transform.GetChild(i)))
                    {
                        gmeFreeLiZi_Zn.transform.GetChild(i).DOMove(gmeFreeEndPos_Zn.transform.GetChild(i).position, 4);
                    }
                }
                for (int i = 0; i < gmeFreeLiZi_Cu.transform.childCount; i++)
                {
                    if (!DOTween.IsTweening(gmeFreeLiZi_Cu.transform.GetChild(i)))
                    {
                        gmeFreeLiZi_Cu.transform.GetChild(i).DOMove(gmeFreeEndPos_Cu.transform.GetChild(i).position, 4);
                    }
                }
                for (int i = 0; i < gmeClLiZis.transform.childCount; i++)
                {
                    if (!DOTween.IsTweening(gmeClLiZis.transform.GetChild(i)))
                    {
                        gmeClLiZis.transform.GetChild(i).DOMove(gmeClEndPos.transform.GetChild(i).position, 4);
                    }
                }
                for (int i = 0; i < gmeKLiZis.transform.childCount; i++)
                {
                    if (!DOTween.IsTweening(gmeKLiZis.transform.GetChild(i)))
                    {
                        gmeKLiZis.transform.GetChild(i).DOMove(gmeKEndPos.transform.GetChild(i).position, 4);
                    }
                }
                // Resumes only tweens that already exist, such as those paused on unlink; nothing
                // new is started here.
                for (int i = 0; i < gmeDianZi_Cu.transform.childCount; i++)
                {
                    if (DOTween.IsTweening(gmeDianZi_Cu.transform.GetChild(i)))
                    {
                        gmeDianZi_Cu.transform.GetChild(i).DOPlay();
                    }
                }
            }
        }
        else
        {
            if (!isFirstTD)
            {
                isFirstTD = true;
                animator.speed = 0;
                gmeDianZi_Cu.SetActive(false);
                gmeDianZi_Zn.SetActive(false);
                for (int i = 0; i < gmeDianZi_Cu.transform.childCount; i++)
                {
                    if (DOTween.IsTweening(gmeDianZi_Cu.transform.GetChild(i)))
                    {
                        // Pausing keeps each tween's progress, so the DOPlay call on the next link
                        // continues from the same point.
                        gmeDianZi_Cu.transform.GetChild(i).DOPause();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Places the copy at startPos under parent and flies it to child index of endPos over 8
    /// seconds. The copy's BoxCollider is a trigger during the flight and turns solid on arrival.
    /// The prefab needs a BoxCollider.
    /// </summary>
    void CreatLiZi(GameObject prefab, GameObject startPos, GameObject parent, GameObject endPos, ref int index)
    {
        GameObject gameLiZi = Instantiate(prefab, startPos.transform.position, Quaternion.identity);
        BoxCollider boxCollider = gameLiZi.GetComponent<BoxCollider>();
        boxCollider.isTrigger = true;
        gameLiZi.transform.SetParent(parent.transform);
        gameLiZi.transform.DOMove(endPos.transform.GetChild(index).transform.position, 8).OnComplete(delegate ()
        {
            boxCollider.isTrigger = false;
        });
        // Advances the caller's counter, so index 0 targets child 0 and leaves 1 for the next
        // call.
        index += 1;
    }
}
