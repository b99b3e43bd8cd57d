/*
 * Sends gameplay, ad and identity-check reports to an analytics web service as GET requests
 * through Game.Trunk.HttpMgr. BIEnterGame must run first, because its login response supplies
 * userId, which every later report puts in its query string. Reports sent before that response
 * arrives carry an empty userId. Level entry and exit are paired through battleId: the start
 * report's response sets it and the end report needs it. Most public actions go through
 * CommonSplictReport, which sends a tag string such as "WinEnd-12". Responses are only logged,
 * except for login, level start and the identity check.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

public class BIManager : MonoBehaviour
{
    //上传事件代码列表
    static string statsUrl = Environment.GetEnvironmentVariable("GAME_STATS_URL") ?? "https://stats.example";
    string gameid = "YOUR_GAME_ID";
    string version = "100002";
    string channelId = "android.bzjs";
    string platType = "4";
    string platid;
    /// <summary>
    /// Id that the analytics service assigns at login, stored as text and put into every later
    /// report. It stays null until BIEnterGame's response arrives, and a null interpolates as an
    /// empty value.
    /// </summary>
    string userId;
    BIEnter_s2c_data enter_s2c;
    public void BIEnterGame(Action callBack)
    {
        // PlayerModel.Ins.PlayerInfo must already be loaded here, or this property access throws
        // before any request is made.
        platid = PlayerModel.Ins.PlayerInfo.userId;
        string url = statsUrl + "/game/login?gameId="+ gameid + "&channelId="+ channelId + "&platType=" + platType + "&platId=" + platid + "&nickName=&gender=0&version="+ version + "&imei=&imsi=&avator=&idfa=";
        Game.Trunk.HttpMgr.SendMsg(url, (res)=> {
            // HttpMgr only calls this lambda after a successful request, so after a network error
            // callBack never runs and userId stays unset.
            enter_s2c = LC.Newtonsoft.Json.JsonConvert.DeserializeObject<BIEnter_s2c_data>(res);
            userId = enter_s2c.userId.ToString();
            Debug.Log("Response: " + res);
            callBack?.Invoke();
        });

    }
    public void ImportantAction(string str)
    {

    }
    //进入关卡
    public void EnterGameAction(int chapterId, int node)
    {
        // Turns the chapter and node pair into a level model whose ID serves as the level number
        // in both reports.
        ChapterModel chapter = ChapterUtil.Ins.GetChapterLevelModel(chapterId, node);
        // The start report returns at once; battleId for the matching exit is filled in only when
        // its response comes back.
        EnterFightReport(chapter.ID);
        CommonSplictReport($"Start-{chapter.ID}");
    }
    //冒险开始
    public void AdventureAction(int count)
    {

        CommonSplictReport($"Adventure.Number{count}");
    }
    //退出关卡
    public void ExitGameAction(int chapterId, int node, int winlose, int reborn, int duration)
    {
        ChapterModel chapter = ChapterUtil.Ins.GetChapterLevelModel(chapterId, node);
        // The end report depends on battleId, while the split reports below are sent either way.
        ExitFightReport(chapter.ID, reborn, winlose, duration);
        // Only winlose 1 counts as a win. Any other value, 0 included, is reported as a fail, so
        // losing level 12 sends "FailEnd-12".
        if(winlose == 1)
        {
            CommonSplictReport($"WinEnd-{chapter.ID}");
        }
        else
        {
            CommonSplictReport($"FailEnd-{chapter.ID}");
        }

        // Sent on every exit, e.g. level 12 with 2 revives sends "Revive.12.2".
        CommonSplictReport($"Revive.{chapter.ID}.{reborn}");
    }

    //重生
    public void ReviveAction(int chapterId, int node, int count)
    {
    }
    //广告
    public void AdsAction(string action)
    {

    }
    public void AdStartAction(string action, int state)
    {
        // state and action go into status and position as given; the ad unit is fixed.
        string url = $"{statsUrl}/game/ad/click?gameId={gameid}&channelId={channelId}&version={version}&userId={userId}&adunit=YOUR_AD_UNIT_ID&status={state}&position={action}";
        Game.Trunk.HttpMgr.SendMsg(url, (res) => {
            Debug.Log("Response: " + res);
        });
    }
    public void AdFinishAction(string action,int finished)
    {
        // duration is always sent as 0, and finished is passed through as given.
        string url = $"{statsUrl}/game/ad/close?gameId={gameid}&channelId={channelId}&version={version}&adunit=YOUR_AD_UNIT_ID&userId={userId}&finished={finished}&duration=0&position={action}";
        Game.Trunk.HttpMgr.SendMsg(url, (res) => {
            Debug.Log("Response: " + res);
        });
    }

    //场上卡牌升级
    public void LvUpAction(string key,int cardid)
    {
        // key is the caller's prefix, so LvUpAction("Up", 3) sends "Up.3".
        CommonSplictReport($"{key}.{cardid}");

    }
    public void PlayerGuideAction(int step)
    {
        CommonSplictReport($"Novice.{step}");
    }

    //《主线的massageId》
    public void MainQuestsAction(int id)
    {
        CommonSplictReport($"MainQuests.{id}");
    }

    //使用卡牌统计
    public void GameUseCardAction(int cardid)
    {
        CommonSplictReport($"Role.{cardid}");
    }

    /// <summary>
    /// Shared sink for most gameplay actions: str is sent under one fixed event type and the
    /// response is only logged.
    /// </summary>
    void CommonSplictReport(string str)
    {
        string url = $"{statsUrl}/game/commonSplictReport?gameId={gameid}&userId={userId}&version={version}&channelId={channelId}&type=66_player_Event&str={str}";
        Game.Trunk.HttpMgr.SendMsg(url, (res) => {
            Debug.Log("Response: " + res);
        });
    }

    void EnterFightReport(int lv)
    {
        string url = $"{statsUrl}/game/start?gameId={gameid}&userId={userId}&channelId={channelId}&version={version}&level={lv}&mode=0";
        Game.Trunk.HttpMgr.SendMsg(url, (res) => {
            Debug.Log("Response: " + res);
            BIEnterFight_s2c_data ret = LC.Newtonsoft.Json.JsonConvert.DeserializeObject<BIEnterFight_s2c_data>(res);
            // Only a ret of 1 gives a battleId. Otherwise the previous id is cleared, and no exit
            // report is sent for this level.
            if(ret.ret == 1)
            {
                battleId = ret.battleId;
            }
            else
            {
                battleId = null;
            }
        });
    }

    void ExitFightReport(int lv,int reviveCount,int winlose, int duration)
    {
        // If no start response has been accepted yet, there is no battleId and no end report is
        // sent at all.
        if(!string.IsNullOrEmpty(battleId))
        {
            // score and mode are fixed at -1 and 0.
            string url = $"{statsUrl}/game/end?gameId={gameid}&userId={userId}&channelId={channelId}&version={version}&battleId={battleId}&duration={duration}&reviveCount={reviveCount}&winlose={winlose}&score=-1&level={lv}&mode=0";
            Game.Trunk.HttpMgr.SendMsg(url, (res) => {
                Debug.Log("Response: " + res);
            });
        }
     
    }

    /// <summary>
    /// Written only by EnterFightReport's response and read by ExitFightReport; a start response
    /// whose ret is not 1 clears it.
    /// </summary>
    string battleId;
    /// <summary>
    /// 实名认证
    /// </summary>
    /// <param name="name"></param>
    /// <param name="id"></param>
    /// <param name="callBack"></param>
    public void RealName(string name,string id,Action<int> callBack)
    {
        // The id number is sent twice, as idNum and ai, and platId is left empty.
        string url = $"{statsUrl}/game/idcard?gameId={gameid}&channelId={channelId}&version={version}&platType={platType}&platId=&name={name}&idNum={id}&ai={id}";
        Game.Trunk.HttpMgr.SendMsg(url, (res)=> {
            Debug.Log("Response: " + res);
            BIRealName_s2c_data ret = LC.Newtonsoft.Json.JsonConvert.DeserializeObject<BIRealName_s2c_data>(res);
            // callBack gets 1 when the check passes, 0 when the service answers but rejects the
            // identity, and -1 when success is false. A failed HTTP request never reaches this
            // lambda, so callBack gets no value in that case.
            if(ret.success)
            {
                if(ret.ret == 1 && ret.data.code == 0)//成功
                {
                    callBack?.Invoke(1);
                }
                else//身份认证不通过
                {
                    callBack?.Invoke(0);
                }
            }
            else//网络请求失败
            {
                callBack?.Invoke(-1);
            }
        });
    }
}

/// <summary>
/// Login response; only userId is read.
/// </summary>
public class BIEnter_s2c_data
{
    public int userId;
    public string platId;
    public int ret;
    public bool success;

}

/// <summary>
/// Identity-check response; a pass needs ret 1 together with data.code 0.
/// </summary>
public class BIRealName_s2c_data
{
    public bool success;
    public int ret;
    public string msg;
    public BIRealNameData data;
}

public class BIRealNameData
{
    public int code;
    public string body;

}

/// <summary>
/// Level-start response; battleId is kept only when ret is 1.
/// </summary>
public class BIEnterFight_s2c_data
{
    public bool success;
    public int ret;
    public string msg;
    public string battleId;
}
