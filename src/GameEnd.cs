/*
 * Shows the end-of-game comic chosen by a PLAY_GAMEOVER_ANIM message and starts its narration. The
 * handler maps the message's first value to one of five prefabs and a pair of voice names, which
 * VoiceManager plays in sequence. The new instance is then parented here and tinted with a random
 * colour from each palette. The listener is added in Awake and removed in OnDestroy, so it lasts
 * only as long as this component.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
public class GameEnd : MonoBehaviour
{
    public Color[] colors;
    public Color[] BtnColors;

    public GameObject[] prefAnimations;
    public string[] Voices;

    private GameObject _obj;

    void Awake()
    {
        MessageCenter.AddMsgListener("PLAY_GAMEOVER_ANIM", OnPlayGameOverAnim);
    }

    void OnDestroy()
    {
        MessageCenter.RemoveMsgListener("PLAY_GAMEOVER_ANIM", OnPlayGameOverAnim);

    }

    private void OnPlayGameOverAnim(MessageEntity me)
    {       
        // The first message value must be a string. The five cases use prefab indices 0 to 4, so
        // prefAnimations needs at least five entries.
        switch ((string)me.Value[0])     
        {           
            case "小漫画_画面1":               
                _obj = Instantiate(prefAnimations[0]);               
                VoiceManager.Instance.PlayVoices(new string[] { "想要成为足球运动员，必须要有健康的体魄，小朋友要注意均衡饮食不挑吃；", "要快高长大多吃含钙、蛋白质丰富、含有维生素的健康食品，少吃高盐和高糖食品；" });               
            break;            
            case "小漫画_画面2":               
                _obj = Instantiate(prefAnimations[1]);               
                VoiceManager.Instance.PlayVoices(new string[] { "为了培养优秀的足球运动员，很多学校小学就开设足球体育课，让专业的体育老师指导技术动作", "足球夏令营也是一种提高球技和培养兴趣的好方式，通过集训的方式提升技术还可以和其他小朋友交流" });                break;           
            case "小漫画_画面3":               
                _obj = Instantiate(prefAnimations[2]);               
                VoiceManager.Instance.PlayVoices(new string[] { "足球基础动作的训练包含颠球、传球、接球射门、还有运球等等", "除了基础训练还可以通过运球迷宫、抢球游戏、多边对抗游戏来锻炼自己的基础技能" });                break;
            case "小漫画_画面4":                
                _obj = Instantiate(prefAnimations[3]);               
                VoiceManager.Instance.PlayVoices(new string[] { "足球是一项团体运动，除了个人技术外团队配合也十分重要。", "三对三、小型足球、室内足球比赛都是锻炼团队配合的方法。" });               
            break;            
            case "小漫画_画面5":               
                _obj = Instantiate(prefAnimations[4]);               
                VoiceManager.Instance.PlayVoices(new string[] { "职业足球运动员需要从小培养，争取参加青训营、足球学校、表现优秀会有俱乐部签约成为职业球员。", "想要成为足球运动员需要付出很多时间训练和学习，让我们一起加油吧。" });
                break;            
            default:                
                break;        
        }
        // Passing false keeps the prefab's local layout under this transform.
        _obj.transform.SetParent(this.transform, false);
        // Integer Random.Range excludes the maximum, giving 0 to Length-1. With an empty array it
        // returns 0, which is why each index is used only after the Length checks below.
        int randomColor = UnityEngine.Random.Range(0, colors.Length);
        int randomBtnColor = UnityEngine.Random.Range(0, BtnColors.Length);
        if (colors.Length != 0)
        {
            _obj.GetComponent<Game_Animations>().SetColor(colors[randomColor]);
        }
        if (BtnColors.Length != 0)
        {
            _obj.GetComponent<Game_Animations>().SetBtnColor(BtnColors[randomBtnColor]);
        }
    }
}
