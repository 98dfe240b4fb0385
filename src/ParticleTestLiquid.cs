using UnityEngine;

/// <summary>
/// Lets a liquid particle effect put out the burning effect on its own vessel when its particles
/// hit an object named CXY_SY_BoLiLing.
/// </summary>
public class ParticleTestLiquid : MonoBehaviour
{
	// Child-object names that this script looks up.
	static class Strings
	{
		public const string heitiaoGo = "heitiao";  //黑条粒子
	}

    public GameObject gmeTarObj = null;
    // Start is called before the first frame update
    void Start()
    {
        gmeTarObj = null;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void LateUpdate()
    {
        // Clears the hit each frame, so gmeTarObj is non-null only between a collision and the end
        // of that frame.
        gmeTarObj = null;
    }

    /// <summary>
    /// 例子粒子渲染出的物体触发碰撞器事件。
    /// </summary>
    private void OnParticleCollision(GameObject other)
    {
        GameObject heitiao = null;
        if (other.name == "CXY_SY_BoLiLing")
        {
            gmeTarObj = gameObject;
            if (gameObject.name.StartsWith("CXY_SY_BoFuYe"))
            {
                heitiao = Lab3D.GetChildGameObjectStartsWith(gameObject, Strings.heitiaoGo);
                if (heitiao != null)
                {
                    // Hides the effect only while its particle system is playing.
                    if (heitiao.GetComponent<ParticleSystem>().isPlaying == true)
                    {
                        heitiao.SetActive(false);
                    }
                }
            }
        }
    }
}
