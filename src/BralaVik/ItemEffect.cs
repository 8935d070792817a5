/*
 * Item effects shown in one slot of the battle item row: a shared base and two kinds. The base
 * finds the slot's icon, count text and cooldown image by child name. An effect counts as active
 * until its item is set to null, after which BattleItemUIEffects destroys it. The permanent kind
 * shows the owned count and ends when none remain; the timed kind drains its cooldown image and
 * ends when its time runs out.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Assertions;

namespace BralaVik
{
	/// <summary>
	/// 单个道具效果
	/// </summary>
	abstract public class AbsItemEffect
	{
		public GameObject mItemObj;
		protected Image mEffectCd;
		protected Image mEffectIcon;
		protected TextMeshProUGUI mEffectNumText;

		protected BaseController controller;
		protected DRItems mItem;

		abstract public void RefreshEffect();

		public AbsItemEffect(BaseController control,GameObject itemObj,DRItems item)
		{
			controller = control;
			mItemObj = itemObj;
			mItem = item;

			InitComponent();
			// Reset and the virtual RefreshEffect run inside this base constructor, before the
			// derived constructor body, which then sets the final fill.
			Reset();
			RefreshEffect();
		}


		/// <summary>
		/// 外部判断该次效果，是否可用
		/// </summary>
		public bool IsActive {
			get { return mItem != null; }
			
		}

		/// <summary>
		/// 是不是同一个道具
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public bool IsSame(int id)
		{
			if (mItem != null && mItem.Id == id)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// 初始化组件
		/// </summary>
		protected void InitComponent()
		{
			if (mItemObj != null)
			{

				// Searches the whole slot hierarchy by name. Icon_Buff and Text_Num may be absent,
				// but Reset needs the text and the root Image.
				var coms = mItemObj.GetComponentsInChildren<Transform>();
				for (int i = 0; i < coms.Length; i++)
				{
					if (coms[i].name == "Icon_Buff")
					{
						mEffectIcon = coms[i].GetComponent<Image>();
					}
					else if (coms[i].name == "Text_Num")
					{
						mEffectNumText = coms[i].GetComponent<TextMeshProUGUI>();
					}
				}
                mEffectCd = mItemObj.GetComponent<Image>();
                mEffectCd.fillAmount = 1;
			}


		}




		protected void Reset()
		{
			mEffectCd.fillAmount = 0f;
			mEffectNumText.text = string.Empty;
		}


		/// <summary>
		/// Used when the row compacts, moving this effect onto another slot object.
		/// </summary>
		public virtual void RefreshItemObject(GameObject itemObj)
		{
			mItemObj = itemObj;
			InitComponent();
		}

		protected void SetIcon()
		{
			if (mEffectIcon != null && mItem != null)
			{
				mEffectIcon.sprite = GameAtalasResource.Instance.GetSprite("GeneralUI", mItem.StateIcon);
			}
		}
	
		public virtual void Update(float time)
		{

		}

		public virtual void Destroy()
		{
            if (mItemObj != null)
            {
                mItemObj.SetActive(false);
            }
        }
	}


	public class PermanentItemEffect : AbsItemEffect
	{
		public PermanentItemEffect(BaseController controller, GameObject itemObj, DRItems item) : base(controller, itemObj, item)
		{
            mEffectIcon.gameObject.SetActive(true);
            mEffectCd.fillAmount = 1f;
		}

		public override void RefreshEffect()
		{
			RefreshItemObject(mItemObj);
		}

		public override void RefreshItemObject(GameObject itemObj)
		{
			base.RefreshItemObject(itemObj);
			SetIcon();
			SetNumText();
		}
		private void SetNumText()
		{
			if (mEffectNumText != null && mItem != null)
			{
				var num = Logic.Items.GetPermanentItemCount(mItem.Id);
				if (num <= 0)
				{
					// Clearing the item ends the effect once none are left.
					mItem = null;
					return;
				}
				// num / 9 is above zero from 9 up, so 9 shows "9+", 2 to 8 show the number, and 1
				// shows nothing.
				var isMore = (num / 9) > 0;
				if (isMore)
				{
					mEffectNumText.text = "9+";
				}
				else
				{
					mEffectNumText.text = num > 1 ? num.ToString() : string.Empty;
				}
			}
		}


		public override void Update(float time)
		{
			base.Update(time);
			SetNumText();
		}
	}


	/// <summary>
	/// 带倒计时的道具效果
	/// </summary>
	public class TimeItemEffect : AbsItemEffect
	{
		float itemTime;
		public TimeItemEffect(BaseController controller, GameObject itemObj, DRItems item) : base(controller, itemObj, item)
		{
			mEffectCd.fillAmount = 0f;
		}

		



		public override void RefreshEffect()
		{
			// 重新计算
			itemTime = mItem.Time - 2;
			RefreshItemObject(mItemObj);
		}

		public override void RefreshItemObject(GameObject itemObj)
		{
			base.RefreshItemObject(itemObj);
			// 表示cd的技能图片调整
			SetIcon();
		}

		public override void Update(float time)
		{
			// The countdown holds while the controller is not running.
			if (!controller.isRunning())
			{
				return;
			}
			// Uses unscaled time, so changes to the time scale do not alter the countdown.
			itemTime -= Time.unscaledDeltaTime;
			// With 10 seconds to count and 5 remaining, the fill is 0.5.
			var percent = itemTime / (mItem.Time - 2);
			mEffectCd.fillAmount = percent;

			if (percent <= 0)
			{
				mItem = null;
				return;
			}
		}
	}
}
