/*
 * A row of on-screen slots showing active battle item effects. The child objects of this transform
 * become the slots at Start, and mItemEffects holds the effects in slot order. TakeEffectItem adds
 * a permanent or timed effect to the next free slot, or refreshes the effect already showing the
 * same item. Each frame, Update advances the effects and removes those whose item was cleared. It
 * then rebinds the remaining effects to slots from the first one, so the row has no gaps.
 */
using UnityEngine;
using UnityEngine.Assertions;
using BralaVik;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;
using static BralaVik.Logic;
using Entitas;
using System;

namespace BralaVik
{
	public class BattleItemUIEffects : MonoBehaviour
	{
		/// <summary>
		/// Built in Start. IsEffectFull, TakeEffectItem and GetItemEffectPosition all index it, so
		/// none of them may run before Start.
		/// </summary>
		GameObject[] mItemEffectObjects;
		readonly List<AbsItemEffect> mItemEffects = new List<AbsItemEffect>();
		private float delay = 0.1f;

		void Start()
		{
			var childCount = transform.childCount;
			mItemEffectObjects = new GameObject[childCount];
			for (var i = 0; i < childCount; ++i)
			{
				mItemEffectObjects[i] = transform.GetChild(i).gameObject;
				mItemEffectObjects[i].gameObject.SetActive(false);
			}
		}

		void Update()
		{
			var needRefresh = false;
			// Walks backward so removing an effect does not skip the next one.
			for (var i = mItemEffects.Count - 1; i > -1; i--)
			{
				var itemEffect = mItemEffects[i];
				if (itemEffect.IsActive)
				{
					mItemEffects[i].Update(Time.deltaTime);
				}
				else
				{
					RemoveItemEffect(itemEffect);
					needRefresh = true;
				}
			}
			if (needRefresh)
			{
				// 刷新整个UI
				RefreshItemEffect();
			}
		}


		public bool IsEffectFull()
		{
			return mItemEffects.Count >= mItemEffectObjects.Length;
		}

		private void RemoveItemEffect(AbsItemEffect itemEffect)
		{
			itemEffect.Destroy();
			mItemEffects.Remove(itemEffect);
		}
		private void RefreshItemEffect()
		{
			for (var i = 0; i < mItemEffectObjects.Length; i++)
			{
				// With three slots and two effects, slots 0 and 1 are shown and rebound, and slot
				// 2 is hidden.
				if (i < mItemEffects.Count)
				{
					mItemEffectObjects[i].SetActive(true);
					mItemEffects[i].RefreshItemObject(mItemEffectObjects[i]);
				}
				else
				{
					mItemEffectObjects[i].SetActive(false);
				}
			}
		}

		private AbsItemEffect GetSameItemEffect(int id)
		{
			for (int i = 0; i < mItemEffects.Count; i++)
			{
				if (mItemEffects[i].IsSame(id))
				{
					return mItemEffects[i];
				}
			}
			return null;
		}

		public Vector3 GetItemEffectPosition(int itemId)
		{
			for (int i = 0; i < mItemEffects.Count; i++)
			{
				if (mItemEffects[i].IsSame(itemId))
				{
					return mItemEffects[i].mItemObj.transform.position;
				}
			}
			// With no matching effect, returns the slot a new effect would take, clamped to the
			// last slot: three slots and three effects give slot 2.
			return mItemEffectObjects[Math.Min(mItemEffects.Count, mItemEffectObjects.Length - 1)].transform.position;
		}



		public void TakeEffectItem(BaseController controller, DRItems item)
		{
			// Instant items have no lasting effect to show.
			if (item.TimeType == (int)ItemTimeTypeEnum.Instant)
			{
				return;
			}

			// 是同一个类型的，刷新
			var e = GetSameItemEffect(item.Id);
            if (e != null)
            {
				// A repeat of the same item restarts its effect instead of taking another slot.
				e.RefreshEffect();
            }
			else
			{
				// 不是同一种类型的
				// 空间是否满了
				if (IsEffectFull())
				{
					return;
				}
				// Effects fill slots in order, so the count is the first free slot.
				var index = mItemEffects.Count;


				var itemObj = mItemEffectObjects[index];
				// 添加物品显示
				itemObj.SetActive(true);
				if (item.TimeType == (int)ItemTimeTypeEnum.Permanent)
				{
					e = new PermanentItemEffect(controller, itemObj, item);
				}
				else if (item.TimeType == (int)ItemTimeTypeEnum.Time)
				{
					e = new TimeItemEffect(controller, itemObj, item);
				}

				// Time types other than Permanent and Time add no effect, although the slot was
				// already activated above.
				if (e != null)
				{
					mItemEffects.Add(e);
				}
			}
		}

		void OnDisable()
		{
            for (int i = mItemEffects.Count - 1; i > -1; i--)
            {
                RemoveItemEffect(mItemEffects[i]);
            }
            for (int i = 0; i < mItemEffectObjects.Length; i++)
            {
                mItemEffectObjects[i].SetActive(false);
            }
            mItemEffects.Clear();
        }
    }
}
