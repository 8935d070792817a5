/*
 * Base MonoBehaviour for item effects that holds a DRItems row; Remove only hides the GameObject,
 * while DestoryItem destroys it.
 */
using BralaVik;
using UnityEngine;


public abstract class AbsItemEffectComp : MonoBehaviour
{
	protected abstract void OnClick();
	protected DRItems mItems;
	
	public string Name {
		get{
			// Name stays empty until SetDrItem supplies a row.
			if(mItems != null)
			{
				return mItems.Name;
			}
			return string.Empty;
		}
	}

	public void SetDrItem(DRItems item)
	{
		mItems = item;


	}

	public void Init()
	{
		
	}

	public virtual void Remove()
	{
		this.gameObject.SetActive (false);
	}

	public virtual void DestoryItem()
	{
		Object.Destroy(this.gameObject);
	}

}
