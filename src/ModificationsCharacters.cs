/*
 * Handles a click on one character button. The button disables itself on its first click. If
 * flagged IsBadGem, it plays an effect, turns white, fills its red circle over half a second,
 * reports a found character to ModificationsManager and spawns a particle copy. Otherwise it hides
 * its first child's image, spawns a different particle copy textured with that image, plays
 * feedback sounds and calls Chance(true).
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ModificationsCharacters : MonoBehaviour
{
    public bool IsBadGem;             //判断是否是错的文字;
    
    [SerializeField]
    private Image _redCircle;
    
    private Button _btnGem;

    private Transform _gemTrans;


	void Start()
	{
	    _btnGem = GetComponent<Button>();

        _btnGem.onClick.AddListener(OnBtnGemClick);
    }


    private void OnBtnGemClick()
    {
        _btnGem.interactable = false;//解决修改时偶然性bug
        if (IsBadGem)                            //点击到错误文字时
        {
            // Clearing the flag means a second handling of this button cannot count the same
            // character again.
            IsBadGem = false;//解决修改时偶然性bug
            AudioManager.Instance.PlayEffect("点击文字");
            Debug.Log("点击到错别字");
            GetComponent<Image>().color = Color.white;
            _redCircle.DOFillAmount(1, 0.5f);
            ModificationsManager.Instance.AddFont();
            // The template is found by name on each click, so an active object with that name must
            // exist in the scene. The clone is destroyed after two seconds.
            var line=GameObject.Instantiate(GameObject.Find("字体正确彩带"));
            line.transform.position = this.transform.position;
            line.GetComponent<ParticleSystem>().Play();
            GameObject.Destroy(line, 2);
        }
        else
        {
            //红色叉
            transform.GetChild(0).GetComponent<Image>().enabled = false;
            var tex=transform.GetChild(0).GetComponent<Image>().mainTexture;

            var line = GameObject.Instantiate(GameObject.Find("字体错误彩带"));
            line.transform.position = this.transform.position;
            line.GetComponent<Renderer>().material.mainTexture = tex;
            line.GetComponent<ParticleSystem>().Play();
            GameObject.Destroy(line,2);


            VoiceManager.Instance.PlayVoices("不对哦");
            AudioManager.Instance.PlayEffect("时间到");
            ModificationsManager.Instance.Chance(true);
            Debug.Log("点击到正确的文字");
        }
    }
}
