/*
 * Runs an inventory panel of pooled BagItem slots inside a scrolling vertical layout, rebuilt from
 * GameDataManager's saved bag list. Taps go through SelectItem, which opens a large preview
 * (OpenBig), opens a mission popup, or combines two matching items picked one after the other.
 * Btn_BigIconClick combines or splits the previewed item or pair. GetItem and RemoveItem keep
 * m_ItemCount equal to the number of filled slots, record each change in GameDataManager, and
 * scroll the list once more than six slots are filled. m_SelectedItem and m_LastItemSelect hold
 * the shared selection state, and CloseBig resets both.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One combine or split recipe: one or two part names, whether each part is consumed, and the names
/// of the items it produces. An empty m_Part2Name means only the selected item is consumed.
/// </summary>
[Serializable]
public class CSInfo
{
	public string m_Part1Name;

	public string m_Part2Name;

	public bool m_Destroy1 = true;

	public bool m_Destroy2 = true;

	public string[] m_CombiName;
}
public class Window_Bag : WindowBase
{
	public BagItem m_SelectedItem{ get; private set;}

	/// <summary>
	/// Other half of a pending pair. It is set when a previewable Combi or Split item or a
	/// combinable pair is picked, and cleared by OpenBig and CloseBig.
	/// </summary>
	private BagItem m_LastItemSelect;

	/// <summary>
	/// Slots visible without scrolling, and the number of slots created in Init.
	/// </summary>
	private const int ItemCount = 6;

	/// <summary>
	/// Filled-slot count: GetItem increments it, RemoveItem decrements it, and Clear zeroes it.
	/// </summary>
	private int m_ItemCount;

	private int m_ItemSpacing;

	/// <summary>
	/// Pool of fly-in images reused by FloatingImage instead of creating new objects.
	/// </summary>
	private Stack<Image> m_FloatingImageStack = new Stack<Image>();

	private List<BagItem> m_ItemList = new List<BagItem>();

	public CSInfo[] m_CombiInfos;

	public CSInfo[] m_SplitInfos;

	public Image m_CSBg;

	public Image m_CSIcon;

	public ScrollRect m_ScroolRect;

	public RectTransform m_VerticalTrans;

	public GameObject m_BagItemPrefab;

	public override void Init(WindowName Name)
	{
		base.Init(Name);
		// Pixel step between adjacent slots (prefab height plus layout spacing, truncated), e.g.
		// 100 + 10 = 110.
		m_ItemSpacing = (int)((m_BagItemPrefab.transform as RectTransform).sizeDelta.y + m_VerticalTrans.GetComponent<VerticalLayoutGroup>().spacing);
		for (int i = 0; i < ItemCount; i++)
		{
			AddItem();
		}
		// Slots must exist before loading so the saved items have somewhere to go.
		ResetBagInfo();
	}

	public void ResetBagInfo()
	{
		Clear();
		for (int i = 0; i < GameDataManager.m_BagData.Count; i++)
		{
			ItemInfo itemInfo = GameDataManager.GetItemInfo(GameDataManager.m_BagData[i]);
			// Loaded items skip the fly-in and are not saved again because they already come from
			// the saved data.
			GetItem(itemInfo, false, false);
		}
	}

	/// <summary>
	/// With nothing selected, a tap opens a preview or popup according to item type. With a
	/// selection, tapping the same item again deselects it and closes its preview or popup. Tapping
	/// a different Combi item that forms a recipe with the selection combines them at once. Most
	/// other paths end with the tapped item selected.
	/// </summary>
	public void SelectItem(BagItem Item)
	{
		ItemInfo info = Item.m_Info;
		if (m_SelectedItem == null)
		{
			if (info.m_ItemType == ItemType.Combi || info.m_ItemType == ItemType.Split)
			{
				if (info.m_BigSprite != null)
				{
					OpenBig(info);
					m_LastItemSelect = Item;
				}
			}
			else if (info.m_ItemType == ItemType.Tip)
			{
				OpenBig(info);
			}
			else if (info.m_ItemType == ItemType.BagPop)
			{
				OpenBagPop(Item.m_Info);
			}
		}
		else
		{
			// The previous highlight is removed first; every path below either clears the
			// selection or selects another item.
			m_SelectedItem.UnSelect();
			if (m_SelectedItem == Item)
			{
				if (m_CSIcon.enabled)
				{
					CloseBig();
				}
				else if (m_SelectedItem.m_Info.m_ItemType == ItemType.BagPop)
				{
					MissionManager.Instance.ClosePop();
				}
				m_SelectedItem = null;
				return;
			}
			if (info.m_ItemType == ItemType.Tip)
			{
				OpenBig(info);
			}
			else if (info.m_ItemType == ItemType.Split)
			{
				OpenBig(info);
			}
			else if (info.m_ItemType == ItemType.Combi)
			{
				// ContaionCombiInfo accepts the two names in either order.
				if (ContaionCombiInfo(m_SelectedItem.m_Info, info))
				{
					Debug.Log("可以合并");
					// GetCSInfo reads m_LastItemSelect as the other half of the pair, so it must
					// be set before that call.
					m_LastItemSelect = Item;
					CSInfo csInfo;
					if (!GetCSInfo(out csInfo))
					{
						return;
					}
					if (string.IsNullOrEmpty(csInfo.m_Part2Name))
					{
						RemoveItem(m_SelectedItem);
					}
					else
					{
						BagItem part1Item;
						BagItem part2Item;
						// Parts are matched by name so m_Destroy1 and m_Destroy2 apply to the
						// right slot whatever the pick order.
						if (m_SelectedItem.m_Info.m_ItemName.Equals(csInfo.m_Part1Name))
						{
							part1Item = m_SelectedItem;
							part2Item = m_LastItemSelect;
						}
						else
						{
							part1Item = m_LastItemSelect;
							part2Item = m_SelectedItem;
						}
						if (csInfo.m_Destroy1)
						{
							RemoveItem(part1Item);
						}
						if (csInfo.m_Destroy2)
						{
							RemoveItem(part2Item);
						}
					}
					ItemInfo[] combiItemInfos = new ItemInfo[csInfo.m_CombiName.Length];
					for (int i = 0; i < combiItemInfos.Length; i++)
					{
						combiItemInfos[i] = GameDataManager.GetItemInfo(csInfo.m_CombiName[i]);
					}
					// Moving emptied slots to the end first makes each refilled slot appear after
					// the existing items.
					Sort();
					BagItem firstItem = GetItem(combiItemInfos[0]);
					for (int j = 1; j < combiItemInfos.Length; j++)
					{
						GetItem(combiItemInfos[j]);
					}
					CloseBig();
					m_LastItemSelect = null;
					m_SelectedItem = null;
					// The combined result is left unselected, unlike the result in
					// Btn_BigIconClick.
					firstItem.UnSelect();
					return;
				}
				OpenBig(info);
			}
			else if (info.m_ItemType == ItemType.BagPop)
			{
				OpenBagPop(info);
			}
			else if (m_CSIcon.enabled)
			{
				CloseBig();
			}
		}
		m_SelectedItem = Item;
		m_SelectedItem.Select();
	}

	/// <summary>
	/// Chooses a free slot in this order: an empty active slot, then any empty slot, then a newly
	/// instantiated one. Floating plays the pickup sound and flies the icon in after a delay;
	/// otherwise the icon shows at once. SaveData records the pickup.
	/// </summary>
	public BagItem GetItem(ItemInfo Info, bool Floating = true, bool SaveData = true)
	{
		if (SaveData)
		{
			GameDataManager.SaveGetBagData(Info.m_ItemName);
		}
		m_ItemCount++;
		BagItem bagItem = m_ItemList.Find((BagItem a) => a.m_Info == null && a.gameObject.activeInHierarchy);
		if (bagItem == null)
		{
			bagItem = m_ItemList.Find((BagItem a) => a.m_Info == null);
		}
		if (bagItem == null)
		{
			bagItem = AddItem();
		}
		bagItem.Refresh(Info);
		Sort();
		// Scrolls so the newest item stays visible: 8 filled slots with a step of 110 target y =
		// 110 * (8 - 6) = 220. Movement is Clamped during the tween and restored to Elastic when
		// it ends.
		if (m_ItemCount > ItemCount)
		{
			m_ScroolRect.movementType = ScrollRect.MovementType.Clamped;
			int targetY = m_ItemSpacing * (m_ItemCount - ItemCount);
			// Stops any earlier scroll tween so two tweens do not drive the same position.
			m_VerticalTrans.DOKill();
			m_VerticalTrans.DOAnchorPosY(targetY, 0.1f).OnComplete(delegate
			{
				m_ScroolRect.movementType = ScrollRect.MovementType.Elastic;
			});
		}
		if (Floating)
		{
			SoundManager.Instance.PlayEffect(SoundName.pickup, 1);
			// The slot icon becomes visible only when the fly-in tween completes (see
			// FloatingImage).
			CoroutineManager.Instance.DelayStart(1, delegate
			{
				FloatingImage(bagItem);
			});
		}
		else
		{
			bagItem.m_Icon.enabled = true;
		}
		return bagItem;
	}

	/// <summary>
	/// Needs a current selection. With Destroy false the item stays in the bag but is still
	/// deselected.
	/// </summary>
	public void UseItem(bool Destroy = true)
	{
		m_SelectedItem.UnSelect();
		if (Destroy)
		{
			RemoveItem(m_SelectedItem);
			Sort();
		}
		m_SelectedItem = null;
	}

	public bool IsSelect(string name)
	{
		if (m_SelectedItem && m_SelectedItem.m_Info.m_ItemName.Equals(name))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Finds the first filled slot whose item has this name.
	/// </summary>
	public bool GetItem(string name, out BagItem item)
	{
		item = m_ItemList.Find((BagItem a) => a.m_Info != null && a.m_Info.m_ItemName.Equals(name));
		if (item == null)
		{
			return false;
		}
		return true;
	}

	public bool hasItemByName(string name)
	{
		bool hasItem = false;
		for (int i = 0; i < m_ItemList.Count; i++)
		{
			if (m_ItemList[i].m_Info != null && m_ItemList[i].m_Info.m_ItemName.Equals(name))
			{
				hasItem = true;
				break;
			}
		}
		return hasItem;
	}

	/// <summary>
	/// If the item is selected, the selection is dropped before the slot is emptied.
	/// </summary>
	public void DeleteItem(string name)
	{
		BagItem Item;
		if (GetItem(name, out Item))
		{
			if (m_SelectedItem == Item)
			{
				Item.UnSelect();
				m_SelectedItem = null;
			}
			RemoveItem(Item);
			Sort();
		}
	}

	/// <summary>
	/// Performs the same steps as DeleteItem.
	/// </summary>
	public void deleteItemByName(string name)
	{
		BagItem Item;
		if (GetItem(name, out Item))
		{
			if (m_SelectedItem == Item)
			{
				Item.UnSelect();
				m_SelectedItem = null;
			}
			RemoveItem(Item);
			Sort();
		}
	}

	/// <summary>
	/// Moves only empty slots to the end of the layout; filled slots keep their relative order.
	/// </summary>
	public void Sort()
	{
		for (int i = 0; i < m_ItemList.Count; i++)
		{
			if (m_ItemList[i].m_Info == null)
			{
				m_ItemList[i].transform.SetAsLastSibling();
			}
		}
	}

	/// <summary>
	/// Empties every filled slot without recording item use and resets the count. The slot objects
	/// stay pooled.
	/// </summary>
	public void Clear()
	{
		CloseBig();
		if (m_SelectedItem)
		{
			m_SelectedItem.UnSelect();
		}
		for (int i = 0; i < m_ItemList.Count; i++)
		{
			if (m_ItemList[i].m_Info != null)
			{
				m_ItemList[i].Clear();
			}
		}
		m_ItemCount = 0;
	}

	private BagItem AddItem()
	{
		Transform itemTrans = (Instantiate(m_BagItemPrefab) as GameObject).transform;
		// Passing false keeps the prefab's layout-relative size and position under the list.
		itemTrans.SetParent(m_VerticalTrans, false);
		BagItem bagItem = itemTrans.GetComponent<BagItem>();
		bagItem.Init(this);
		m_ItemList.Add(bagItem);
		return bagItem;
	}

	/// <summary>
	/// The image starts at the pointer's world position through the main camera, tweens to the slot
	/// icon over 0.4 s, then is hidden and pushed back to the pool.
	/// </summary>
	private void FloatingImage(BagItem Item)
	{
		Image floatingImage;
		if (m_FloatingImageStack.Count > 0)
		{
			floatingImage = m_FloatingImageStack.Pop();
		}
		else
		{
			floatingImage = new GameObject("Floating", typeof(Image)).GetComponent<Image>();
			floatingImage.raycastTarget = false;
			floatingImage.transform.SetParent(base.transform, false);
		}
		floatingImage.sprite = Item.m_Info.m_Sprite;
		floatingImage.enabled = true;
		RectTransform rectTransform = floatingImage.rectTransform;
		floatingImage.rectTransform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		rectTransform.DOMove(Item.m_IconTrans.position, 0.4f).OnComplete(delegate
		{
			Item.m_Icon.enabled = true;
			floatingImage.enabled = false;
			m_FloatingImageStack.Push(floatingImage);
		});
	}

	/// <summary>
	/// Records the use, decrements the count and empties the slot.
	/// </summary>
	private void RemoveItem(BagItem Item)
	{
		GameDataManager.SaveUseBagData(Item.m_Info.m_ItemName);
		m_ItemCount--;
		Item.Clear();
		// While six or more slots remain filled, the emptied slot is also deactivated so the list
		// shrinks, and the scroll target is recomputed. For example, 7 left with a step of 110
		// gives 110. GetItem reuses deactivated slots only after active empty ones.
		if (m_ItemCount >= ItemCount)
		{
			Item.gameObject.SetActive(false);
			m_ScroolRect.movementType = ScrollRect.MovementType.Clamped;
			int targetY = m_ItemSpacing * (m_ItemCount - ItemCount);
			m_VerticalTrans.DOKill();
			m_VerticalTrans.DOAnchorPosY(targetY, 0.1f).OnComplete(delegate
			{
				m_ScroolRect.movementType = ScrollRect.MovementType.Elastic;
			});
		}
	}

	private void OpenBagPop(ItemInfo info)
	{
		// Hides the preview but keeps the selection, so tapping the item again closes the popup
		// instead.
		if (m_CSIcon.enabled)
		{
			m_CSIcon.sprite = null;
			m_CSIcon.enabled = m_CSBg.enabled = false;
		}
		MissionManager.Instance.OpenBagPop(info.m_ItemName);
	}

	/// <summary>
	/// Runs when the popup for ItemName closes; the selection is dropped only if it is that item.
	/// </summary>
	public void CloseBagPop(string ItemName)
	{
		if (m_SelectedItem && ItemName.Equals(m_SelectedItem.m_Info.m_ItemName))
		{
			m_SelectedItem.UnSelect();
			m_SelectedItem = null;
		}
	}

	/// <summary>
	/// Clears any pending pair, shows the large sprite at native size, and shows the AdManager
	/// banner if one is ready, otherwise BottomBanner's.
	/// </summary>
	private void OpenBig(ItemInfo Info)
	{
		m_LastItemSelect = null;
		m_CSIcon.sprite = Info.m_BigSprite;
		m_CSIcon.Visiable();
		m_CSIcon.SetNativeSize();
		m_CSIcon.enabled = m_CSBg.enabled = true;
		if (AdManager.Instance.IsBannerAdReady())
		{
			AdManager.Instance.ShowBottomBanner();
		}
		else
		{
			BottomBanner.getInstance.ShowBanner();
		}
	}

	/// <summary>
	/// Resets both selection fields, hides the preview and hides both banners.
	/// </summary>
	private void CloseBig()
	{
		if (m_SelectedItem)
		{
			m_SelectedItem.UnSelect();
		}
		m_LastItemSelect = null;
		m_SelectedItem = null;
		m_CSIcon.sprite = null;
		m_CSIcon.enabled = m_CSBg.enabled = false;

		BottomBanner.getInstance.HiddenBanner();
		AdManager.Instance.HiddenBottomBanner();
	}

	/// <summary>
	/// Tests every recipe in both name orders.
	/// </summary>
	private bool ContaionCombiInfo(ItemInfo last, ItemInfo now)
	{
		for (int i = 0; i < m_CombiInfos.Length; i++)
		{
			if (m_CombiInfos[i].m_Part1Name.Equals(last.m_ItemName) && m_CombiInfos[i].m_Part2Name.Equals(now.m_ItemName))
			{
				return true;
			}
			if (m_CombiInfos[i].m_Part1Name.Equals(now.m_ItemName) && m_CombiInfos[i].m_Part2Name.Equals(last.m_ItemName))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// A selected Combi item matches a recipe with m_LastItemSelect in either order. A selected
	/// Split item matches the first split recipe whose Part1 is its name. Any other type, or no
	/// match, logs a warning and returns false.
	/// </summary>
	private bool GetCSInfo(out CSInfo csInfo)
	{
		csInfo = null;
		if (m_SelectedItem.m_Info.m_ItemType == ItemType.Combi)
		{
			for (int i = 0; i < m_CombiInfos.Length; i++)
			{
				if ((m_CombiInfos[i].m_Part1Name.Equals(m_LastItemSelect.m_Info.m_ItemName) && m_CombiInfos[i].m_Part2Name.Equals(m_SelectedItem.m_Info.m_ItemName)) || (m_CombiInfos[i].m_Part2Name.Equals(m_LastItemSelect.m_Info.m_ItemName) && m_CombiInfos[i].m_Part1Name.Equals(m_SelectedItem.m_Info.m_ItemName)))
				{
					csInfo = m_CombiInfos[i];
					break;
				}
			}
		}
		else if (m_SelectedItem.m_Info.m_ItemType == ItemType.Split)
		{
			for (int j = 0; j < m_SplitInfos.Length; j++)
			{
				if (m_SplitInfos[j].m_Part1Name.Equals(m_SelectedItem.m_Info.m_ItemName))
				{
					csInfo = m_SplitInfos[j];
					break;
				}
			}
		}
		if (csInfo != null)
		{
			return true;
		}
		Debug.LogWarning("不存在组合／拆解道具：" + m_SelectedItem.m_Info.m_ItemName);
		return false;
	}

	/// <summary>
	/// Needs a selection. Tip items only preview. With a single previewed item, m_LastItemSelect
	/// falls back to the selection, so a one-part recipe consumes just that item.
	/// </summary>
	public void Btn_BigIconClick()
	{
		if (m_SelectedItem.m_Info.m_ItemType == ItemType.Tip)
		{
			return;
		}
		if (m_LastItemSelect == null)
		{
			m_LastItemSelect = m_SelectedItem;
		}
		CSInfo csInfo;
		if (!GetCSInfo(out csInfo))
		{
			return;
		}
		if (string.IsNullOrEmpty(csInfo.m_Part2Name))
		{
			RemoveItem(m_SelectedItem);
		}
		else
		{
			BagItem part1Item;
			BagItem part2Item;
			if (m_SelectedItem.m_Info.m_ItemName.Equals(csInfo.m_Part1Name))
			{
				part1Item = m_SelectedItem;
				part2Item = m_LastItemSelect;
			}
			else
			{
				part1Item = m_LastItemSelect;
				part2Item = m_SelectedItem;
			}
			if (csInfo.m_Destroy1)
			{
				RemoveItem(part1Item);
			}
			if (csInfo.m_Destroy2)
			{
				RemoveItem(part2Item);
			}
		}
		ItemInfo[] combiItemInfos = new ItemInfo[csInfo.m_CombiName.Length];
		for (int i = 0; i < combiItemInfos.Length; i++)
		{
			combiItemInfos[i] = GameDataManager.GetItemInfo(csInfo.m_CombiName[i]);
		}
		Sort();
		BagItem firstItem = GetItem(combiItemInfos[0]);
		for (int j = 1; j < combiItemInfos.Length; j++)
		{
			GetItem(combiItemInfos[j]);
		}
		CloseBig();
		m_LastItemSelect = null;
		// Set after CloseBig, which clears the selection, so the first produced item ends up
		// selected.
		m_SelectedItem = firstItem;
		firstItem.Select();
	}

	public void Btn_CloseBig()
	{
		SoundManager.Instance.PlayEffect(SoundName.button, 1);
		CloseBig();
	}

	public void Btn_BackToStart()
	{
		SoundManager.Instance.PlayEffect(SoundName.button, 1);
		// Opens the settings window with its horizontal object shown.
		WindowManager.Instance.OpenWindow<Window_Setting>(WindowName.Window_Setting).m_HorizontalGo.SetActive(true);
	}
}
