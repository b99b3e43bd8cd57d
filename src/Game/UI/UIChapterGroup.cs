/*
 * Runs the chapter tab of the hall. Chapters sit in a horizontal strip 500 units apart, and the
 * chapter on screen has a ring of small level nodes. Enter builds the chapter items once, sets
 * their states from the player's passed chapter and node, and jumps to the reached chapter. It
 * then unlocks hall systems once the plot check is done. Drags and arrow buttons all end in
 * ScrollTo, which calls SetCurrentChapter, which rebuilds the level nodes. selectChapterId and
 * selectNodeId keep the chosen level across chapter changes. Chapter index i maps to chapter ID
 * 1001 + i.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using Game.Util;
using UnityEngine.UI;

namespace Game.UI
{
	public class UIChapterGroup : UIHallTab
	{
		public Text TaskTxt;
		public ChapterItem[] ChapterItems;
		public ScrollUtil ScrollUtil;
		public RectTransform Content;
		public ChapterItem CurrentChapter;
		public int CurrentChapterIndex;
		public LittleNode CurrentNode;
		public int CurrentNodeIndex;
		public GameObject ButtonCont;
		public Text ClearTicketTxt;
		public Text CostTickTxt;		//只扫荡消耗的点数
		public Text TotalTickTxt;		//当前拥有扫荡的总数
		public Text CostEnergyTxt;
		public GameObject Tasking;
		public GameObject TaskDone;
		public GameObject GmBtn;
		public Image TaskBG;
		
		/// <summary>
		/// Zero-based chapter index of the chosen level, not a chapter ID; -1 means nothing is
		/// chosen yet, and the first SetCurrentChapter fills it.
		/// </summary>
		private int selectChapterId;
		/// <summary>
		/// Zero-based node index of the chosen level; -1 until RefreshLittleNode seeds it with the
		/// reached node or a node click sets it.
		/// </summary>
		private int selectNodeId;

		public override void Enter()
		{
			base.Enter();
			selectChapterId = -1;
			selectNodeId = -1;
			Singleton<TaskModel>.Ins.UpdateTaskState();
			ResLoad.PutAtlas("UIChapterAtlas");
			UIGroupBack.sprite = ResLoad.GetSprite("UIChapterAtlas" , "管卡UI背景");
			
			// These drag hooks are set on every Enter and cleared in Exit.
			ScrollUtil.OnBeginDragCallBack = OnScrollRectBeginDrag;
			ScrollUtil.OnEndDragCallBack = OnScrollRectEndDrag;
			
			
			// ShowChapterList must run first, because RefreshChapter indexes ChapterItems and its
			// zero-duration ScrollTo sets the current chapter at once.
			ShowChapterList();
			RefreshChapter();
			// Called once by hand so the task row is right before any UpdateTaskUpdate event
			// arrives.
			OnUpdateTaskInfo(null);
			Trunk.EventMgr.AddListener(ClientEventCode.UpdateTaskUpdate, OnUpdateTaskInfo);
			CostEnergyTxt.text = StaticConfig.CostEnergy.ToString();
			CostTickTxt.text = StaticConfig.CostTick.ToString();
			// Shows the cost per clear over the total clear tickets owned.
			TotalTickTxt.text = $"{StaticConfig.CostTick}/{Singleton<PlayerModel>.Ins.PlayerInfo.TotalClearTicket}";
			Singleton<PlotModel>.Ins.CheckPlot(() =>
			{
				var cardID = -1;
				var currentRewardRole = Trunk.SaveMgr.GetCurrentRewardRole();
				// A reward role recorded in the save counts only if the chapter role config has
				// it; its rewardID becomes the card to grant.
				if (currentRewardRole != -1 && Trunk.ConfigMgr.ChapterRoleData.ChapterRoleDic.ContainsKey(currentRewardRole))
				{
					cardID = Trunk.ConfigMgr.ChapterRoleData.ChapterRoleDic[currentRewardRole].rewardID;
				}

				if (cardID != -1)
				{
					// The saved role is reset to -1 before the card is granted, so the same reward
					// is not handed out again on the next Enter.
					Trunk.SaveMgr.SetCurrentRewardRole(-1);
					Singleton<HoldCardModel>.Ins.UpdateCards(new List<int> {cardID});
					// The system-lock refreshes wait for the new-card panel's callback, so unlock
					// animations play after that panel rather than under it.
					Trunk.PanelMgr.Open<UIGetNewCard>(new UIGetNewCard.Param(cardID , () =>
					{
						RefreshHandUpSys();
						RefreshRiskSys();
						_refreshHeroState();
						_refreshCampState();
					}));
				}
				else
				{
					RefreshHandUpSys();
					RefreshRiskSys();
					_refreshHeroState();
					_refreshCampState();
				}
			});
		}

		public override void Exit()
		{
			base.Exit();
			ResLoad.ClearAtlas("UIChapterAtlas");
			ScrollUtil.OnBeginDragCallBack = null;
			ScrollUtil.OnEndDragCallBack = null;
			// Removes the listener by event code only, undoing the AddListener in Enter.
			Trunk.EventMgr.RemoveListener(ClientEventCode.UpdateTaskUpdate);
		}

		public void OnClickSetting()
		{
			Trunk.PanelMgr.Open<UIHallSetting>();
		}

		private void OnUpdateTaskInfo(object[] objs)
		{
			// The objs argument is ignored. A null TaskInfo counts as done and shows the bare
			// description. Otherwise the text gets a "state/1" suffix, and the task counts as done
			// only in the CanReward state.
			var taskInfo = Singleton<TaskModel>.Ins.TaskInfo;
			var taskDone = false;
			if (taskInfo == null)
			{
				TaskTxt.text = Singleton<TaskModel>.Ins.GetTaskDesc();
				taskDone = true;
			}
			else
			{
				TaskTxt.text = $"{Singleton<TaskModel>.Ins.GetTaskDesc()}   {taskInfo.TaskState}/1";
				taskDone = taskInfo.TaskState == (int)ETaskState.CanReward;
			}

			TaskDone.SetActive(taskDone);
			Tasking.SetActive(!taskDone);
		}

		public void OnClickTaskInfo()
		{
			Trunk.PanelMgr.Open<UITaskInfo>();
		}

		/// <summary>
		/// 章节LeftButton
		/// </summary>
		public void OnClickBToLeft(Button btn)
		{
			// Does nothing on the first chapter. The button stays disabled for the 0.5 s scroll
			// and is re-enabled by the ScrollTo callback.
			if(CurrentChapterIndex > 0)
			{
				btn.enabled = false;
				ScrollTo(CurrentChapterIndex - 1, 0.5f, () =>
				{
					btn.enabled = true;
				});
			}
		}

		public void OnClickBToRight(Button btn)
		{
			// Mirror of the left button; does nothing on the last chapter.
			if (CurrentChapterIndex < ChapterItems.Length -1)
			{
				btn.enabled = false;
				ScrollTo(CurrentChapterIndex + 1, 0.5f, () =>
				{
					btn.enabled = true;
				});
			}
		}

		/// <summary>
		/// 初始化章节背景
		/// </summary>
		public void ShowChapterList()
		{
			// Builds items only when none exist, one per configured chapter, under Content. Later
			// Enters reuse them, so item count and config length must stay equal for
			// RefreshChapter's indexing.
			if (ChapterItems == null || ChapterItems.Length == 0)
			{
				var chapterData = Trunk.ConfigMgr.ChapterData.Chapter;
				ChapterItems = new ChapterItem[chapterData.Length];
				GameObject itemObj = ResCache.Get<GameObject>("ChapterItem");
                
				for (int i = 0; i < chapterData.Length; i++)
				{
					var item = UnityEngine.Object.Instantiate(itemObj, Content.transform);
					item.transform.localScale = Vector3.one;

					var itemNode = item.GetComponent<ChapterItem>();
					ChapterItems[i] = itemNode;
					itemNode.gameObject.SetActive(true);
				}
			}
		}

		/// <summary>
		/// 检查关卡配置表是否正常生成
		/// </summary>
		public void CheckConfig()
		{
			var chaptersData = Trunk.ConfigMgr.ChapterData.Chapter;
			// Evaluates GetChapterFight for every node of chapter IDs 1001 to 1011. Results are
			// discarded, so only an exception from the lookup or the call shows a problem.
			for (int i = 1; i <= 11; i++)
			{
				var cLevels = Singleton<ChapterUtil>.Ins.ChapterDic[1000 + i];

				var cNodeCount = cLevels.Count;
				for (int j = 0; j < cNodeCount; j++)
				{
					var c = MathUtil.GetChapterFight(i + 1000, j + 1).ToString();
				}
			}
		}

		/// <summary>
		/// 刷新玩家已通过章节数据
		/// </summary>
		public void RefreshChapter()
		{
			var chapterD = Trunk.ConfigMgr.ChapterData.Chapter;
			// Turns the passed chapter ID into an index. Example: PassedChapter 1003 gives 2, so
			// items 0 and 1 are Passed, item 2 is Arrive and the rest are UnPassed.
			var passChapter = Singleton<PlayerModel>.Ins.PlayerInfo.PassedChapter - 1001;
			for (int i = 0; i < ChapterItems.Length; i++)
			{
				ChapterItems[i].Refresh(chapterD[i], i < passChapter ? EChapterState.Passed : i == passChapter ? EChapterState.Arrive : EChapterState.UnPassed);

				var lvs = Singleton<ChapterUtil>.Ins.ChapterDic[i + 1001];
				// Number of levels shown: all for passed chapters, PassedChapterNode + 1 for the
				// reached one, 1 for locked ones, then capped at the level count. Example: node 4
				// of a 10-level chapter shows 5.
				var maxLv = i < passChapter ? lvs.Count : i == passChapter ? Singleton<PlayerModel>.Ins.PlayerInfo.PassedChapterNode + 1 : 1;
				maxLv = Math.Min(maxLv, lvs.Count);
				ChapterItems[i].RefreshFight(i + 1001, maxLv);
			}

			// Jumps to the reached chapter without animation.
			ScrollTo(passChapter, 0 , null);
		}

		/// <summary>
		/// 环形滚销显示小关卡数据
		/// </summary>
		/// <param name="total">节点总数</param>
		/// <param name="chapterNode">达抵节点数量</param>
		public void RefreshLittleNode(int total, int chapterNode)
		{
			// chapterNode is the passed-node count: lower nodes are Passed, the equal one is
			// Arrive, higher ones UnPassed. Passing -1 makes every node UnPassed, and passing
			// total makes every node Passed.
			currentTotalNode = total;
			
			selectIndex = chapterNode;

			if (selectNodeId == -1)
			{
				selectNodeId = chapterNode;
				
			}
			// The node pool only grows; extra nodes are hidden below. The index is copied into a
			// local so each listener captures its own value.
			if (LNodes.Count < total)
			{
				for (int i = LNodes.Count; i < total; i++)
				{
					var item = UnityEngine.Object.Instantiate(LittleNode, LittleCont);
					LNodes.Add(item.GetComponent<LittleNode>());
					
					var index = i;
					item.GetComponentInChildren<Button>(true).onClick.AddListener(() => { OnClickLittleNode(index); });
				}
			}

			for (int i = 0; i < LNodes.Count; i++)
			{
				LNodes[i].gameObject.SetActive(i < total);
				LNodes[i].RefreshState(i, i < chapterNode ? EChapterState.Passed : i == chapterNode ? EChapterState.Arrive : EChapterState.UnPassed);
				
				// The highlight is restored only when this chapter is the one holding the
				// selection.
				if (CurrentChapterIndex == selectChapterId && i == selectNodeId)
				{
					CurrentNode = LNodes[i];
					CurrentNode.RefreshSelected(true);
				}
			}

			_refreshLittleCont();
		}

		private int currentTotalNode;
		private void _refreshLittleCont()
		{
			// Width keeps room for at least 7 nodes, each 74 wide with a 12 gap. Example: 10 nodes
			// give 10*74 + 9*12 = 848, and 3 nodes give the 7-slot width of 590.
			int cContainerLen = Math.Max(7, currentTotalNode);
			
			cContainerLen = Math.Max(7, cContainerLen);

			var containerDis = cContainerLen * 74f + (cContainerLen - 1) * 12;

			float percDif = 0;

			// A chosen node past index 7 on this chapter shifts the strip left by 86 per node.
			// Example: node 9 shifts 774, so x = width/2 - 774.
			if (selectNodeId > 7 && CurrentChapterIndex == selectChapterId)
			{
				percDif = selectNodeId * (74f + 12);
			}
			
			((LittleCont as RectTransform).sizeDelta) = new Vector2(containerDis, 84);
			(LittleCont as RectTransform).anchoredPosition = new Vector2(containerDis / 2 - percDif, 0);
		}

		/// <summary>
		/// 刷新该章节关卡按短状态
		/// </summary>
		private void RefreshButtonState()
		{
			// Does nothing while the level buttons are hidden.
			if (!ButtonCont.gameObject.activeSelf)
			{
				return;
			}

			var passChapter = Singleton<PlayerModel>.Ins.PlayerInfo.PassedChapter;
			var passNode = Singleton<PlayerModel>.Ins.PlayerInfo.PassedChapterNode;
		}

		///环形滚动条节点点击
		public void OnClickLittleNode(int index)
		{
			// Locked nodes only show a tip and leave the selection unchanged.
			if (LNodes[index].chapterState == EChapterState.UnPassed)
			{
				Trunk.PanelMgr.Open<UITip>(new UITip.Param("请先通过前面的关卡..."));
				return;
			}

			if (CurrentNode != null)
			{
				CurrentNode.RefreshSelected(false);
				// When the previously chosen chapter is fully passed, its item goes back to
				// showing all levels before the new selection narrows the display.
				if (selectChapterId < Singleton<PlayerModel>.Ins.PlayerInfo.PassedChapter - 1001)
				{
					var lvs = Singleton<ChapterUtil>.Ins.ChapterDic[selectChapterId + 1001];
					ChapterItems[selectChapterId].RefreshFight(selectChapterId + 1001, lvs.Count);
				}
			}

			CurrentNode = LNodes[index];
			CurrentNode.RefreshSelected(true);
			
			//刷新关卡信息
			RefreshButtonState();
			
			// The chapter item shows levels up to the clicked one (index + 1).
			ChapterItems[CurrentChapterIndex].RefreshFight(CurrentChapterIndex + 1001, index + 1);

			selectChapterId = CurrentChapterIndex;
			selectNodeId = index;
			selectIndex = index;
		}
		
		/// <summary>
		/// 进入关卡
		/// </summary>
		public void OnClickEnterChapter()
		{
			if (Trunk.PanelMgr.Get<UIGuidePanel>() != null)
			{
				Trunk.PanelMgr.Close<UIGuidePanel>();
			}
			
			// Entry needs a current chapter, a chosen node, and the selection to be on the chapter
			// on screen. Energy is charged through UpdateEnergy, and its false result shows a tip
			// instead.
			if (CurrentChapter != null && CurrentNode != null && selectChapterId == CurrentChapterIndex)
			{
				if (Singleton<PlayerModel>.Ins.UpdateEnergy(-StaticConfig.CostEnergy))
				{
					Trunk.PanelMgr.Close<UIHallPanel>();
					Trunk.HallToGame(CurrentChapter.Chapter.ID, CurrentNode.ID);
				}
				else
				{
					Trunk.PanelMgr.Open<UITip>(new UITip.Param("体力值不足..."));
				}
			}
		}

		private void OnScrollRectBeginDrag()
		{
		    if (ScrollTween != null)
		    {
		        // Kill(true) completes the running tween first, which runs ScrollTo's OnComplete
		        // and snaps to its target before the drag takes over.
		        ScrollTween.Kill(true);
		    }
		}

		/// <summary>
		/// 滑动结束的时候返回最近的章节
		/// </summary>
		private void OnScrollRectEndDrag()
		{
			// Each chapter is 500 wide; whole is the full pages scrolled and percent is the
			// remainder. Example: x = -1320 gives whole 2 and percent 320, which is 250 or more,
			// so index 3. Abs also maps positive x to a page.
			int whole = Mathf.Abs((int)(Content.anchoredPosition.x / 500));
			float percent = Mathf.Abs(Content.anchoredPosition.x) - whole * 500;
			int index = 0;

			if (percent < 250f)
			{
				index = whole;
				index = Mathf.Max(0, index);
			}
			else
			{
				index = whole +1;
				index = Mathf.Min(ChapterItems.Length - 1, index);
			}
			
			ScrollTo(index, 0.5f);
		}
		
		/// <summary>
		/// 移动到第几个章节
		/// </summary>
		/// <param name="index"></param>
		/// <param name="duration"></param>
		public void ScrollTo(int index, float duration ,Action callBack = null)
		{
			// The animated path disables the arrow buttons, snaps to the exact target on
			// completion, sets the chapter and then runs callBack. With duration 0 or less it
			// jumps at once and callBack is not invoked.
			if (duration > 0)
			{
				leftBtn.interactable = false;
				rightBtn.interactable = false;
				ScrollTween = Content.DOAnchorPosX(-index * 500, duration).OnComplete(() =>
				{
					Content.anchoredPosition = new Vector2(-index * 500, 0);
					ScrollTween.Kill();
					ScrollTween = null;

					SetCurrentChapter(index);

					leftBtn.interactable = true;
					rightBtn.interactable = true;
					callBack?.Invoke();
				});
			}
			else
			{
				Content.anchoredPosition = new Vector2(-index * 500, 0);
				SetCurrentChapter(index);
			}
		}

		public void SetCurrentChapter(int chapter)
		{
			// Seeds the selection with the first chapter shown after Enter.
			if (selectChapterId == -1)
			{
				selectChapterId = chapter;
			}
			CurrentChapterIndex = chapter;
			CurrentChapter = ChapterItems[CurrentChapterIndex];
			chapterTotalNode = Singleton<ChapterUtil>.Ins.ChapterDic[1000 + CurrentChapterIndex + 1].Count;

			var passNode = Singleton<PlayerModel>.Ins.PlayerInfo.PassedChapterNode;

			chapterMinNode = 0;
			// Highest node reachable by the arrow cycling: PassedChapterNode + 1 on the reached
			// chapter, all nodes on earlier chapters, 1 on later ones, clamped to 1..total.
			// Example: node 3 in an 8-node reached chapter gives 4.
			chapterMaxNode = CurrentChapterIndex + 1001 == Singleton<PlayerModel>.Ins.PlayerInfo.PassedChapter ?
				Singleton<PlayerModel>.Ins.PlayerInfo.PassedChapterNode + 1 : CurrentChapterIndex + 1001 < Singleton<PlayerModel>.Ins.PlayerInfo.PassedChapter ? chapterTotalNode : 1;
			chapterMaxNode = Math.Max(1, chapterMaxNode);
			chapterMaxNode = Math.Min(chapterMaxNode , chapterTotalNode);

			// Passed chapters mark every node passed, the Arrive chapter uses PassedChapterNode,
			// and locked chapters pass -1 so all nodes are UnPassed.
			RefreshLittleNode(chapterTotalNode, CurrentChapter.ChapterState == EChapterState.Passed ? chapterTotalNode : CurrentChapter.ChapterState == EChapterState.Arrive ? passNode : -1);
			//刷新关卡显示信息
			if (CurrentChapter.ChapterState != EChapterState.UnPassed)
			{
				ButtonCont.SetActive(true);
				RefreshButtonState();
				RefreshTicket();
			}
			else
			{
				ButtonCont.SetActive(false);
			}

			// Leaving the chapter holding the selection sets selectIndex to -1, so the next arrow
			// press selects node 0.
			if (chapter != selectChapterId)
			{
				selectIndex = -1;
			}
		}

		private int chapterTotalNode;
        
		private int chapterMaxNode;
		private int chapterMinNode;
		
		/// <summary>
		/// 点击小关卡左右按钮
		/// </summary>
		/// <param name="left"></param>
		public Button leftBtn;
		public Button rightBtn;

		private int selectIndex;
		public void OnClickLittleRefresh(bool left)
		{
			// With no selection on this chapter, an arrow press picks node 0.
			if (selectIndex == -1)
			{
				OnClickLittleNode(0);
				return;
			}

			// Steps from the stored node and wraps within 0..chapterMaxNode-1. Example: with
			// chapterMaxNode 4, left from 0 gives 3 and right from 3 gives 0.
			selectIndex = selectNodeId;
			
			if (left)
			{
				selectIndex = selectIndex - 1;
				if (selectIndex < 0)
				{
					selectIndex = chapterMaxNode -1;
				}
			}
			else
			{
				selectIndex = selectIndex + 1;
				if (selectIndex >= chapterMaxNode)
				{
					selectIndex = 0;
				}
			}

			OnClickLittleNode(selectIndex);
		}

		public void OnClickSeven()
		{
			Trunk.PanelMgr.Open<UISevenDayReward>();
		}

		public void OnClickMopUp()
		{
		}

		List<LittleNode> LNodes = new List<LittleNode>();
		public GameObject LittleNode;
		public Transform LittleCont;

		private Tweener ScrollTween;

		public GameObject CoinObj;
		public GameObject CupObj;
		public Transform Cont;
		public void OnClickRisk()
		{
			// Swaps the coin icon for the cup while the risk panel is open; the panel's close
			// callback swaps them back.
			CoinObj.SetActive(false);
			CupObj.SetActive(true);
			Trunk.PanelMgr.Open<UIRisk>(new UIRisk.Param((() =>
			{
				CoinObj.SetActive(true);
				CupObj.SetActive(false);
			})));
			// Moves the opened risk panel under Cont.
			Trunk.PanelMgr.Get<UIRisk>().transform.SetParent(Cont);
		}
		
		
		private void RefreshTicket()
		{
			// Shown as current count over maximum.
			ClearTicketTxt.text = $"{Singleton<PlayerModel>.Ins.PlayerInfo.ClearTicketCount}/{Singleton<PlayerModel>.Ins.PlayerInfo.ClearTicketMax}";
		}

		public void OnClickClearChapter()
		{
			Trunk.PanelMgr.Open<UITip>(new UITip.Param("扫荡券不足..."));
		}

		/// <summary>
		/// 消耗体力值
		/// </summary>
		public void OnClickStartChapter()
		{
			// Energy drops by one only when positive, so it does not go below zero.
			if (Singleton<PlayerModel>.Ins.PlayerInfo.EnergyValue > 0)
			{
				Singleton<PlayerModel>.Ins.PlayerInfo.EnergyValue--;
			}
		}

		/// <summary>
		/// gm编辑器触发直接进入战场--测试用
		/// </summary>
		public void OnGameTest()
		{
			// Opens the loading panel before closing the hall.
			Trunk.PanelMgr.Open("UILoading", null, true);
			Trunk.PanelMgr.Close<UIHallPanel>();
		}
        
		//打开自动怪物挂机界面
		public void OnClickHandMonster()
		{
			Trunk.PanelMgr.Open<UIHandMonster>();
		}
        
		//打开自动副本挂机界面
		public void OnClickHandGame()
		{
			// While locked, shows the HandUp unlock condition instead of opening the panel.
			if (HandUpLock)
			{
				Trunk.PanelMgr.Open<UITip>(new UITip.Param(Singleton<SysUtil>.Ins.GetConditionDesc((int)ESysCode.HandUp)));
				return;
			}
			Trunk.PanelMgr.Open<UIHandUpGame>();
		}

		private bool HandUpLock;//挂机按钮锁定
		public Text HandUpUnLockConTxt;
		public SkeletonGraphic HandUpIcon;
		public GameObject RiskObj;
		private void RefreshHandUpSys()
		{
			// HandUp unlocks once PassedChapter reaches 1002. When HandUpGameTrigger is set, an
			// unlock panel flies a copy to the icon and the unlocked look is applied when it
			// lands. The trigger is then cleared, so the animation plays once.
			if (Singleton<PlayerModel>.Ins.PlayerInfo.PassedChapter >= 1002)
			{
				if (Trunk.HandUpGameTrigger)
				{
					Trunk.PanelMgr.Open<UIUnLockSys>(new UIUnLockSys.Param((obj =>
					{
						var heroObj = GameObject.Instantiate(obj);
						heroObj.transform.SetParent(Trunk.PanelMgr.GetLayer(EUILayer.FloatLayer));
						heroObj.transform.position = obj.transform.position;
						heroObj.transform.localScale = Vector3.one;
						heroObj.transform.DOMove(HandUpIcon.transform.position, 1f).OnComplete(() =>
						{
							HandUpLock = false;
							HandUpUnLockConTxt.gameObject.SetActive(false);
							HandUpIcon.color = Color.white;
							HandUpIcon.timeScale = 1;
							GameObject.DestroyImmediate(heroObj);
						});
					}), 2));
					Trunk.HandUpGameTrigger = false;
				}
				else
				{
					HandUpLock = false;
					HandUpUnLockConTxt.gameObject.SetActive(false);
					HandUpIcon.color = Color.white;
					HandUpIcon.timeScale = 1;
				}
				
				return;
			}
			// Locked look: gray icon and timeScale 0, which freezes the Spine animation.
			HandUpLock = true;
			HandUpUnLockConTxt.text = Singleton<SysUtil>.Ins.GetConditionDesc((int)ESysCode.HandUp);
			HandUpUnLockConTxt.gameObject.SetActive(true);
			HandUpIcon.color = Color.gray;
			HandUpIcon.timeScale = 0;
		}

		private void RefreshRiskSys()
		{
			
		}

		public CardTab HeroTab;
		public CardTab CampTab;
		private void _refreshHeroState()
		{
			var tabCont = HeroTab.transform;
			// Hero tabs stay gray below PassedChapter 1004. SysUtil.HeroLock remembers an earlier
			// lock, so the fly-in to tab child 1 plays only on the transition; the flag is cleared
			// afterwards either way.
			if (Singleton<PlayerModel>.Ins.PlayerInfo.PassedChapter < 1004)
			{
				Singleton<SysUtil>.Ins.HeroLock = true;
				for (int i = 0; i < tabCont.childCount; i++)
				{
					tabCont.GetChild(i).GetComponent<Image>().color = Color.gray;
				}

				return;
			}
			
			if (Singleton<SysUtil>.Ins.HeroLock)
			{
				Trunk.PanelMgr.Open<UIUnLockSys>(new UIUnLockSys.Param((obj =>
				{
					var heroObj = GameObject.Instantiate(obj);
					heroObj.transform.SetParent(Trunk.PanelMgr.GetLayer(EUILayer.FloatLayer));
					heroObj.transform.position = obj.transform.position;
					heroObj.transform.localScale = Vector3.one;
					heroObj.transform.DOMove(tabCont.GetChild(1).position, 1f).OnComplete(() =>
					{
						for (int i = 0; i < tabCont.childCount; i++)
						{
							tabCont.GetChild(i).GetComponent<Image>().color = Color.white;
						}
						GameObject.DestroyImmediate(heroObj);
					});
				}), 1));
			}
			else
			{
				for (int i = 0; i < tabCont.childCount; i++)
				{
					tabCont.GetChild(i).GetComponent<Image>().color = Color.white;
				}
			}
			
			Singleton<SysUtil>.Ins.HeroLock = false;
		}
		
		private void _refreshCampState()
		{
			var tabCont = CampTab.transform;
			// The camp stays locked before chapter 1002, and within 1002 until PassedChapterNode
			// reaches 5. Each branch calls RefreshCampLvUp, and the animated one does so after the
			// tween lands.
			if (Singleton<PlayerModel>.Ins.PlayerInfo.PassedChapter < 1002 || (Singleton<PlayerModel>.Ins.PlayerInfo.PassedChapter == 1002 && Singleton<PlayerModel>.Ins.PlayerInfo.PassedChapterNode < 5))
			{
				Singleton<SysUtil>.Ins.CampLock = true;
				for (int i = 0; i < tabCont.childCount; i++)
				{
					tabCont.GetChild(i).GetComponent<Image>().color = Color.gray;
				}
				
				hallPanel.RefreshCampLvUp();
				return;
			}
			
			if (Singleton<SysUtil>.Ins.CampLock)
			{
				Trunk.PanelMgr.Open<UIUnLockSys>(new UIUnLockSys.Param((obj =>
				{
					var campObj = GameObject.Instantiate(obj);
					campObj.transform.SetParent(Trunk.PanelMgr.GetLayer(EUILayer.FloatLayer));
					campObj.transform.position = obj.transform.position;
					campObj.transform.localScale = Vector3.one;
					campObj.transform.DOMove(tabCont.GetChild(1).position, 1f).OnComplete(() =>
					{
						for (int i = 0; i < tabCont.childCount; i++)
						{
							tabCont.GetChild(i).GetComponent<Image>().color = Color.white;
						}
						hallPanel.RefreshCampLvUp();
						GameObject.DestroyImmediate(campObj);
					});
				}), 3));
			}
			else
			{
				for (int i = 0; i < tabCont.childCount; i++)
				{
					tabCont.GetChild(i).GetComponent<Image>().color = Color.white;
				}
				hallPanel.RefreshCampLvUp();
			}
			
			Singleton<SysUtil>.Ins.CampLock = false;
		}
		
		public UIHallPanel hallPanel;

		private Transform fightBtn;
		public void PlayFightGuide(Transform cont)
		{
			// Moves the level container's second child into cont at sibling index 2; nothing here
			// puts it back.
			fightBtn = ButtonCont.transform.GetChild(1);
			fightBtn.transform.SetParent(cont);
			fightBtn.transform.SetSiblingIndex(2);
		}
    }
}
