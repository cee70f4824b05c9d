/*
 * Handles the carver's trigger contacts. When it touches a carvable cube, it reports the cube to
 * GameControler, spawns a timed particle effect and a knock sound at the cube, and destroys the
 * cube. When it touches a roadblock, the game ends as lost. Start pulses a sprite's alpha for the
 * object's whole life, and three methods fire animator triggers for other code to call.
 */
using UnityEngine;
using DG.Tweening;

public class Carver : MonoBehaviour
{
    public Transform tranCirle;
    public SpriteRenderer spriteR;
    public Animator carverAnimator;
    public Transform carverModel;

    float agent = 0;

    void Start()
    {
        // Tweens only the alpha, from 1 to 0.3 over 0.8 s, keeping the current RGB, and loops back
        // and forth forever.
        DOTween.To(P => { spriteR.color = new Color(spriteR.color.r, spriteR.color.g, spriteR.color.b, P); }, 1, 0.3f, 0.8f).SetLoops(-1, LoopType.Yoyo);
    }

    void Update()
    {

    }

    /// <summary>
    /// when trigger enter collider
    /// </summary>
    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("CanCarver"))
        {
            CommonCube pairBox = other.GetComponent<CommonCube>();
            if (pairBox != null && pairBox.isCanCarver)
            {
                // The key is the area and carver indexes joined by '+'; for example, area 2 and
                // carver 5 give "2+5".
                GameControler.instance.CheckAndDestroyInvalidateAreaBox(pairBox.areaIndex.ToString() + "+" + pairBox.carverIndex.ToString());
                GameObject obj = Resources.Load<GameObject>("Particles/" + GameControler.instance.currentLevelBoxDestroyEffect);
                obj = GameObject.Instantiate(obj, GameControler.instance.tranEffectContent);
                obj.transform.localPosition = other.transform.localPosition;
                obj.transform.localScale = 2 * Vector3.one;
                obj.AddComponent<EffectDestroyByTime>().AutoDestroyEffect();
                Common.PlaySoundEffect("Common:knock");
                Destroy(other.gameObject);
            }
        }

        if (other.gameObject.CompareTag("Roadblock"))
        {
            CommonRoadblock roadBlock = other.transform.GetComponentInParent<CommonRoadblock>();
            if (roadBlock != null)
            {
                GameControler.instance.GameOver(false);
            }
        }
    }

    public void PlayKnockAni()
    {
        carverAnimator.SetTrigger("pickmattock2");
    }

    public void PlayTriggerRoadblockAni()
    {
        carverAnimator.SetTrigger("pickmattock3");
    }

    public void PlayChangeAreaAni()
    {
        carverAnimator.SetTrigger("pickmattock4");
    }
}
