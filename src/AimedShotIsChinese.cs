/*
 * Localizes this screen once at startup. Each assigned Text gets the string looked up by its own
 * GameObject name, and the first three images get sprites from fixed keys and are resized to
 * native size. Then either the Chinese or the English object group is switched on, according to
 * LanguageLocalization.IsChinese.
 */
using UnityEngine;
using UnityEngine.UI;

public class AimedShotIsChinese : MonoBehaviour
{
    [SerializeField]
    private Text[] _texts;

    [SerializeField]
    private GameObject[] _chanese;
    [SerializeField]
    private GameObject[] _english;

    [SerializeField]
    private Image[] images;

    private bool _isChanese = true;

    void Awake()
    {

    }
    void Start()
    {
        _isChanese = LanguageLocalization.IsChinese;
        for (int i = 0; i < _texts.Length; i++)
        {
            _texts[i].text = LanguageLocalization.GetLanguage(_texts[i].name);
        }

        // The images array needs at least three entries, and its order decides which slot receives
        // which sprite.
        images[0].sprite = LanguageLocalization.GetSprite("AS暂停");
        images[1].sprite = LanguageLocalization.GetSprite("AS游戏结束");
        images[2].sprite = LanguageLocalization.GetSprite("AS过关");

        for (int i = 0; i < images.Length; i++)
        {
            images[i].SetNativeSize();
        }

        // Only one group is activated here; the other group keeps whatever active state the scene
        // gave it.
        if (_isChanese)
        {
            for (int i = 0; i < _chanese.Length; i++)
            {
                _chanese[i].SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < _english.Length; i++)
            {
                _english[i].SetActive(true);
            }
        }
    }

    void Update()
    {
        
    }
}
