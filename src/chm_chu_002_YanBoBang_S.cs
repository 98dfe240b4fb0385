/*
 * Moves this object relative to the gmeYanBo vessel and changes the vessel's contents when it
 * touches a matching trigger. Start finds the vessel's lab object and sets a fixed position and
 * angle. Each frame Update clamps a target position near the vessel and resets the rotation on
 * mouse-down while on the "标识" layer. Entering a "JL_YanBoBang_min_900ml_" trigger shifts 0.05 of
 * "B" to "L", and both entering and leaving reroll the vessel's random indices and set its redraw
 * flags.
 */
using UnityEngine;

public class chm_chu_002_YanBoBang_S : MonoBehaviour {

    // Start is called before the first frame update
    public GameObject gmeYanBo;
    public LabObjectChem labYanBo;

    /// <summary>
    /// Gates the position write in Update: while it is false, the clamped x and y are worked out
    /// but not applied.
    /// </summary>
    private bool _YboBangTc = false;

    /// <summary>
    /// Finds the vessel's lab object; the scene script fills it with its 1.5 of "B".
    /// </summary>
    void Start() {
        foreach (LabObject obj in Lab3D.labObjs) {
            if (obj.gmeObj == gmeYanBo) {
                labYanBo = obj as LabObjectChem;
            }
        }

        transform.position =new Vector3( 0.2078f, 0.018f, 0.0599f);
        transform.localEulerAngles = new Vector3(270f, 0f, 0f) ;
    }

    // Update is called once per frame
    void Update() {
        float xx=gameObject.transform.position.x ;
        float yy= gameObject.transform.position.y;
        // Keeps x within 0.035 of the vessel's x, so a vessel at 0.2 gives a range of 0.165 to
        // 0.235. The next lines keep y between 0.01 and 0.2.
        if (xx<gmeYanBo .transform.position.x -0.035f ) xx = gmeYanBo.transform.position.x - 0.035f;
        if (xx>gmeYanBo .transform.position.x +0.035f ) xx = gmeYanBo.transform.position.x +0.035f ;
        if (yy>0.2f ) yy = 0.2f;
        if (yy<0.01f ) yy = 0.01f;
        if (Lab3D.mouseState == MouseState.MouseDown) {
            if (gameObject.layer == LayerMask.NameToLayer("标识")) {
                transform.localEulerAngles = new Vector3(0, 0, 0);
            }
        }
        if (_YboBangTc) {
            gameObject.transform.position = new Vector3(xx, yy, gmeYanBo.transform.position.z);
        }
    }

    private void OnTriggerEnter(Collider other) {

        if (other.gameObject.name.StartsWith("JL_YanBoBang_min_900ml_")) {
            for (int j = 0; j < labYanBo.chemContainer.yp.Count; j++) {
                if (labYanBo.chemContainer.yp[j].symbol == "B") {
                    // The check is strict, so an entry at 0.05 or less is left as it is. For
                    // example, 1.5 becomes 1.45 and 0.05 of "L" is added.
                    if (labYanBo.chemContainer.yp_mol[j] > 0.05f) {
                        labYanBo.chemContainer.yp_mol[j] -= 0.05f;
                        labYanBo.chemContainer.AddYP("L", 0.05f);
                    }
                }
            }
            // Each value runs from 0 to 300, since Random.value can reach 1. The three flags are
            // then set so the new indices are used.
            labYanBo.labRongQi.randomIndexFM = (int)(Random.value * 300f);
            for (int i = 0; i < 10; i++)
            {
                labYanBo.labRongQi.randomIndexKL[i] = (int)(Random.value * 300f);
            }
            labYanBo.labRongQi.isReDrawAll = true;
            labYanBo.labRongQi.isReDrawSolid = true;
            labYanBo.labRongQi.isNeedInitSolid = true;
        }

    }   
    private void OnTriggerExit(Collider other) {

        if (other.gameObject.name.StartsWith("JL_YanBoBang_min_900ml_")) {
            labYanBo.labRongQi.randomIndexFM = (int)(Random.value * 300f);
            for (int i = 0; i < 10; i++)
            {
                labYanBo.labRongQi.randomIndexKL[i] = (int)(Random.value * 300f);
            }
            labYanBo.labRongQi.isReDrawAll = true;
            labYanBo.labRongQi.isReDrawSolid = true;
            labYanBo.labRongQi.isNeedInitSolid = true;
        }
    }
}
