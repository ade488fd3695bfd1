/*
 * Draggable item button with a count label and a click action. A drag clones the button under a
 * shared floatingParent beneath the first Canvas found. A panel that accepts the drop reparents
 * the clone, and a clone still floating when the drag ends is destroyed. A click dispatches on
 * usingType, taken from ItemsSetup, to GameController, ShopPack or the backpack panels.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InventoryItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	private InventoryPanel _parentInventory;
	public InventoryPanel parentInventory
	{
		get
		{
			if(_parentInventory == null)
			{
				_parentInventory = GetComponentInParent<InventoryPanel>();
			}
			return _parentInventory;
		}
		set
		{
			_parentInventory = value;
		}
	}
	public ItemType type;
	public static bool canDrag;
	public ItemStats itemStats;
	private ItemUsingType _usingType = ItemUsingType.NotSet;
	public ItemUsingType usingType
	{
		get
		{
			if(_usingType == ItemUsingType.NotSet)
			{
				// NotSet means the value has not been read yet; the first access looks the type up
				// in ItemsSetup, which throws for a type with no entry.
				_usingType = ItemsSetup.Instance.itemsDictionary[type].usingType;
			}
			return _usingType;
		}
		set
		{
			_usingType = value;
		}
	}
	private int _count;
	public int count
	{
		get
		{
			return _count;
		}
		set
		{
			// A Text child must exist before count is set, because the setter writes to it first.
			countText.text = value.ToString();
			_count = value;
		}
	}
	private bool _showCount;
	public bool showCount
	{
		get
		{
			return _showCount;
		}
		set
		{
			countText.enabled = value;
			_showCount = value;
		}
	}
	private Text _countText;
	public Text countText
	{
		get
		{
			if(_countText == null)
			{
				_countText = GetComponentInChildren<Text>();
			}
			return _countText;
		}
	}
	public bool showCountOnStart = true;

	public static InventoryItem itemBeingDragged;
	public Vector3 startPosition;
	public Transform startParent;

	private CanvasGroup _canvasGroup;
	public CanvasGroup canvasGroup
	{
		get
		{
			if(_canvasGroup == null)
			{
				_canvasGroup = GetComponent<CanvasGroup>();
			}
			return _canvasGroup;
		}
	}

	private static Transform _floatingParent;
	public static Transform floatingParent
	{
		get
		{
			if(_floatingParent == null)
			{
				Canvas canvas = FindObjectOfType<Canvas>();
				GameObject floatingParent = new GameObject("floatingParent");
				// Created once and reused by every later drag.
				floatingParent.transform.SetParent(canvas.transform, false);
				floatingParent.AddComponent<RectTransform>();
				_floatingParent = floatingParent.transform;
			}
			return _floatingParent;
		}
	}


	void Start()
	{
		showCount = showCountOnStart;
	}

	// A copy is dragged, so the panel keeps its entry; a copy that no panel took goes at the end.
	public void OnBeginDrag(PointerEventData eventData)
	{
		itemBeingDragged = Instantiate(this);
		itemBeingDragged.transform.SetParent(floatingParent, false);
		// The clone keeps the source panel, so the receiving panel's AddItem can see where it came
		// from.
		itemBeingDragged.parentInventory = parentInventory;
		itemBeingDragged.count = count;
		StartCoroutine(PrepareToDrag());
	}

	private IEnumerator PrepareToDrag()
	{
		yield return new WaitForEndOfFrame();
		itemBeingDragged.MakeItemFloating();
	}

	public void MakeItemFloating()
	{
		startPosition = transform.position;
		startParent = transform.parent;
		// With raycasts off, the pointer reaches the panel under the clone, so that panel gets
		// OnDrop.
		canvasGroup.blocksRaycasts = false;
		Debug.Log("PrepareToDrag : " + gameObject.name);
	}

	public void OnDrag(PointerEventData eventData)
	{
		itemBeingDragged.transform.position = eventData.position;
	}
	public void OnEndDrag(PointerEventData eventData)
	{
		// Drag events arrive on the source item, so this tests the clone: if it is still floating,
		// no panel accepted it.
		if(itemBeingDragged.transform.parent == floatingParent)
		{
			Destroy(itemBeingDragged.gameObject);
		}
		itemBeingDragged = null;
	}

	public void ItemClick()
	{
		// Types without a case here do nothing on click.
		switch(usingType)
		{
			case ItemUsingType.Eat:
			{
				Eat();
				break;
			}
			case ItemUsingType.Use:
			{
				Use();
				break;
			}
			case ItemUsingType.Equip:
			{
				Equip();
				break;
			}
			case ItemUsingType.PlayPhrase:
			{
				PlayPhrase();
				break;
			}
			case ItemUsingType.Loot:
			{
				Loot();
				break;
			}
			case ItemUsingType.Poot:
			{
				Poot();
				break;
			}
			case ItemUsingType.Wear:
			{
				Wear();
				break;
			}
		}
	}

	public void Eat()
	{
		AnalyticsEvents.Instance.pSetEventKeyVal("Use Item", type.ToString());
		GameController.Instance.Eat(type);
	}

	public void Use()
	{
		AnalyticsEvents.Instance.pSetEventKeyVal("Use Item", type.ToString());
		GameController.Instance.CreateItem(type);
	}

	public void Equip()
	{
		GameController.Instance.Equip(type);
	}
	public void PlayPhrase()
	{
		
	}
	public void Loot()
	{
		AnalyticsEvents.Instance.pSetEventKeyVal("Loot Item", type.ToString());
		// The looted count goes to the backpack box if one exists, otherwise to
		// GameController.LootTheItem; in both cases the type leaves ShopPack only when canloot is
		// set.
		if(InventoryBackpackBox.Instance)
		{
			InventoryBackpackBox.Instance.UpdateItemCount(type, count);
			if(GameController.Instance.canloot)
			{
				ShopPack.Instance.RemoveItem(type, true);
			}
		}
		else
		{
			GameController.Instance.LootTheItem(type, count);
			if(GameController.Instance.canloot)
			{
				ShopPack.Instance.RemoveItem(type, true);
			}
		}
	}
	public void Poot()
	{
		// The type is removed from the backpack and the backpack box only if the shop then reports
		// CanPoot.
		ShopPack.Instance.UpdateItemCount(type, count);
		if(ShopPack.Instance.CanPoot)
		{
			InventoryBackpack.Instance.RemoveItemFull(type);
			InventoryBackpackBox.Instance.RemoveItem(type, true);
		}
	}
	public void Wear()
	{
		GameController.Instance.Wear(type);
	}
}
