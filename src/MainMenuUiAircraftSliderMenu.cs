/*
 * Builds a horizontal shop list of the loadout items of one item class, marks the equipped one and
 * scrolls to it. Awake collects the distinct BB_Item components from the loadout data. Start, or
 * any assignment to SortCategory, filters and sorts that pool into the category list.
 * GenerateScrollView then instantiates one slider entry for each item that passes the visibility
 * checks and selects the equipped item. At the end of that frame the scroll position moves toward
 * the equipped item, and onShopCategoryRebuilt fires when one exists. While enabled, the list is
 * rebuilt whenever the loadout data reports loaded equipment.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ModernWarplanes;
using ModernWarplanes.Utilities;
using UnityDI;
using UnityEngine;

	public class MainMenuUiAircraftSliderMenu : MainMenuUiScrollViewBehaviour
	{
		/// <summary>
		/// Raised by the SortCategory setter after the list has been rebuilt for the new class.
		/// </summary>
		public Action<ItemClass> onSortCategoryChanged;
		/// <summary>
		/// Raised from UpdateScrollPosition after the scroll position is set, and only when an item
		/// of the current class is equipped.
		/// </summary>
		public Action<ItemClass> onShopCategoryRebuilt;

		/// <summary>
		/// Distinct pool of every BB_Item found in the loadout data when Awake ran; the category
		/// list is derived from it.
		/// </summary>
		List<BB_Item> _allItems = new List<BB_Item>();

		/// <summary>
		/// Subset of _allItems for SortCategory, ordered by level lock; GenerateScrollView walks it
		/// and UpdateScrollPosition indexes into it.
		/// </summary>
		List<BB_Item> _itemsByCategoriy = new List<BB_Item>();

		public UnityEngine.UI.Text _countText;

		BlackBirdPlayerInventory _playerInventory;
		BB_NationBehaviour _nationBehaviour;
		BB_LodoutData _lodoutData;
		MainMenuUiItemSelector _itemSelector;

		[Dependency]
		private IngameEventController _ingameEventController;
		[Dependency]
		private WarplanesConfig _warplanesConfig;

		/// <summary>
		/// Looks up the selector on this game object on first use and caches it; callers still
		/// check for null in case the component is absent.
		/// </summary>
		public MainMenuUiItemSelector itemSelector
		{
			get
			{
				if (_itemSelector == null)
					_itemSelector = gameObject.GetComponentSafe<MainMenuUiItemSelector>();

				return _itemSelector;
			}
		}

		ItemClass _sortCategory;
		public ItemClass SortCategory
		{
			get
			{
				return _sortCategory;
			}

			set
			{
				_sortCategory = value;

				// The category list must be rebuilt before GenerateScrollView, which reads it, so
				// that listeners then see the finished list.
				UpdateCategoryItems();
				GenerateScrollView();

				if (onSortCategoryChanged == null)
					return;

				onSortCategoryChanged(value);
			}
		}

		public override void GenerateScrollView()
		{
			base.GenerateScrollView();

			int unlockedCount = 0;

			foreach (var shipItem in _itemsByCategoriy)
			{
				// A candidate must be non-null, have a game object that is inactive in the
				// hierarchy, pass ItemAllowed and match the current class.
				bool allow = (
					shipItem != null &&
					!shipItem.gameObject.activeInHierarchy &&
					ItemAllowed(shipItem) &&
					shipItem._itemClass == SortCategory);

				if (allow == false)
					continue;

				bool isUnlocked = _playerInventory.HaveItem(shipItem.itemId);

				bool isHiddenByEvent = IsItemHiddenByEvent(shipItem);

				if (isHiddenByEvent)
					continue;

				bool isHiddenByRaid = IsItemHiddenByRaid(shipItem);

				if (isHiddenByRaid)
					continue;

				// Clones the template entry, fills it in, and parents it under the content with
				// worldPositionStays false so it keeps its local transform values.
				var go = Instantiate<GameObject>(_scrollViewItem.gameObject, transform.position, transform.rotation);
				var scrollViewItem = go.GetComponentSafe<MainMenuUiAircraftSliderItem>();

				scrollViewItem.Ship = shipItem;
				scrollViewItem.Menu = this;
				scrollViewItem.Nation = _nationBehaviour.GetNation(shipItem._nation);
				scrollViewItem.IsBlocked = !isUnlocked;

				// Unowned items are shown as blocked, and those flagged with a hidden effect also
				// get a black icon until owned.
				if (shipItem._hiddenEffect && !_playerInventory.HaveItem(shipItem.itemId))
					scrollViewItem._icon.color = Color.black;

				if (isUnlocked)
					unlockedCount++;


				go.transform.SetParent(_ContentTransform, false);
				go.gameObject.SetActive(true);
				_scrollViewItems.Add(go.GetComponentSafe<MainMenuUiScrollViewItem>());
			}

			// Shows owned versus listed entries; for example, 3 owned out of 7 entries in
			// _scrollViewItems gives "- 3 / 7".
			_countText.text = "- " + unlockedCount.ToString() + " / " + _scrollViewItems.Count.ToString();

			// Selection has to come after the build because it searches _scrollViewItems; the
			// scroll coroutine runs later in the frame.
			SelectMarkUsedItem();
			StartCoroutine(UpdateScrollPosition());
		}

		/// <summary>
		/// Matches by BB_Item reference and returns null when no entry shows the item.
		/// </summary>
		public MainMenuUiScrollViewItem GetScrollViewWithItem(BB_Item item)
		{
			foreach (MainMenuUiScrollViewItem svItem in _scrollViewItems)
			{
				MainMenuUiAircraftSliderItem aircraftSliderItem = svItem.GetComponentSafe<MainMenuUiAircraftSliderItem>();

				if (aircraftSliderItem.Ship == item)
					return svItem;
			}
			return null;
		}

		/// <summary>
		/// Marks the equipped item of the current category as selected; with nothing of that class
		/// equipped it marks nothing.
		/// </summary>
		public void SelectFromUsingCategory()
		{
			GameObject equippedItem = BB_LodoutData.instance.GetEquippedItemByClass(SortCategory);

			if (equippedItem == null)
				return;

			foreach (MainMenuUiScrollViewItem scrollviewItem in _scrollViewItems)
			{
				MainMenuUiAircraftSliderItem item = scrollviewItem.GetComponentSafe<MainMenuUiAircraftSliderItem>();

				if (item != null)
				{
					// Entries are matched by itemId rather than by reference, and the loop stops
					// at the first match.
					if (item.Ship.itemId == equippedItem.GetComponentSafe<BB_Item>().itemId)
					{
						_selectedWeaponShopScrollItem = item;

						if (itemSelector != null)
							itemSelector.SelectItem(item.Ship.gameObject);
						item.IsSelected = true;
						break;
					}
				}
			}
		}

		/// <summary>
		/// This does not stop at a match, so every entry with the id is marked selected and the
		/// last one is kept in _selectedWeaponShopScrollItem; an unknown id changes nothing.
		/// </summary>
		public void SelectItem(string itemId)
		{
			foreach(MainMenuUiScrollViewItem scrollviewItem in _scrollViewItems)
			{
				MainMenuUiAircraftSliderItem item = scrollviewItem.GetComponentSafe<MainMenuUiAircraftSliderItem>();

				if (item == null)
					continue;

				if (item.Ship.itemId != itemId)
					continue;
				_selectedWeaponShopScrollItem = item;

				if (itemSelector != null)
					itemSelector.SelectItem(item.Ship.gameObject);
				item.IsSelected = true;
			}
		}

		/// <summary>
		/// These handlers only assign SortCategory, whose setter rebuilds the list and raises
		/// onSortCategoryChanged.
		/// </summary>
		public void SortCategoryToShips()
		{
			SortCategory = ItemClass.SHIP;
		}

		public void SortCategoryToMissiles()
		{
			SortCategory = ItemClass.SECONDARYWEAPON;
		}

		public void SortCategoryToCannons()
		{
			SortCategory = ItemClass.PRIMARYWEAPON;
		}

		public void SortCatogoryToColor()
		{
			SortCategory = ItemClass.COLOR;
		}

		public void SortCategoryToTrap()
		{
			SortCategory = ItemClass.ABILITY;
		}

		protected override void Awake()
		{
			base.Awake();

			// GenerateScrollView and both visibility checks rely on these two lookups having found
			// their objects.
			_playerInventory = FindObjectOfType<BlackBirdPlayerInventory>();
			_nationBehaviour = FindObjectOfType<BB_NationBehaviour>();

			LoadData();
		}

		protected override void SelectMarkUsedItem()
		{
			base.SelectMarkUsedItem();
			SelectFromUsingCategory();
		}

		protected override void OnScrollViewChangeItem(MainMenuUiScrollViewItem selectedItem)
		{
			// Scrolling to another entry tells that entry it is selected and moves the selector,
			// which recomputes its offer and ownership flag.
			base.OnScrollViewChangeItem(selectedItem);

			var item = selectedItem.GetComponentSafe<MainMenuUiAircraftSliderItem>();
			item.OnSelected();

			if (itemSelector != null)
				itemSelector.SelectItem(item.Ship.gameObject);
		}

		void Start()
		{
			// Dependencies are injected here, after Awake, so _warplanesConfig and
			// _ingameEventController are still empty during Awake.
			ContainerHolder.Container.BuildUp(this);
			UpdateCategoryItems();
			GenerateScrollView();
		}

		private void OnEnable()
		{
			// While enabled, each equipment load from the loadout data rebuilds the list;
			// OnDisable removes the same handler.
			if (BB_LodoutData.instance != null)
				BB_LodoutData.instance.onEquipLoaded += GenerateScrollView;
		}

		private void OnDisable()
		{
			if (BB_LodoutData.instance != null)
				BB_LodoutData.instance.onEquipLoaded -= GenerateScrollView;
		}

		void LoadData()
		{
			GameObject[] items = null;

			if (BB_LodoutData.instance != null)
				items = BB_LodoutData.instance.Items;

			_allItems.Clear();

			if (items != null)
			{
				foreach (var itemGo in items)
				{
					var item = itemGo.gameObject.GetComponentSafe<BB_Item>();

					if (item != null)
						_allItems.Add(item);
				}
			}

			// Distinct drops repeated references to the same component, so an item listed twice in
			// the loadout appears once.
			_allItems = _allItems.Distinct().ToList();
		}

		void UpdateCategoryItems()
		{
			// Sorted by the offer's level lock in ascending order; OrderBy is stable, so items
			// with equal locks keep their loadout order.
			var itemsByCategoriy = _allItems
				.Where(x => x._itemClass == SortCategory)
				.OrderBy(go => go.GetComponentSafe<CurrencyOffer>().GetLevelLock());

			_itemsByCategoriy = itemsByCategoriy.ToList();
		}

		bool ItemAllowed(BB_Item item)
		{
			bool result = true;

			// Only SHIP items are checked; a ship shows when it is allowed, already owned, or when
			// the config shows everything. Every other class is always allowed, and a SHIP item
			// without a Ship component throws.
			switch (item._itemClass)
			{
				case ItemClass.SHIP:
					{
						var ship = item.GetComponentSafe<Ship>();

						if (ship != null)
							result = ship.Allowed || _playerInventory.HaveItem(item.itemId) || _warplanesConfig.ShowAllItemsInShop;
						else
							throw new NullReferenceException(item.gameObject.name + " has a wrong category");

						break;
					}

			}
			return result;
		}

		IEnumerator UpdateScrollPosition()
		{
			// Resumes at the end of the frame in which GenerateScrollView started the coroutine.
			yield return new WaitForEndOfFrame();

			GameObject equippedItemGo = BB_LodoutData.instance.GetEquippedItemByClass(SortCategory);


			if (equippedItemGo == null)
				yield break;

			BB_Item equippedItem = equippedItemGo.GetComponentSafe<BB_Item>();

			// FindIndex gives -1 when the equipped item is not in the category list, which falls
			// into the first branch and scrolls to the start.
			int targetId = equippedItem != null ? _itemsByCategoriy.FindIndex(x => x == equippedItem) : 0;

			if (scrollRect != null)
			{
				// Mathf.RoundToInt rounds a half to the even neighbour, so overflow is 2.
				int overflow = Mathf.RoundToInt(2.5f);
				float target = 0;

				// The first two items scroll to the start, the last two to the end, and the rest
				// scale linearly. For example, with 10 items and index 4, (4-2)/(10-5) gives 0.4;
				// with 5 items the middle one scrolls to the start.
				if (targetId < overflow)
				{
					target = 0;
				}
				else
				if (targetId > (_itemsByCategoriy.Count - overflow - 1))
				{
					target = 1;
				}
				else
				{
					target = (float)(targetId - overflow) / (float)Mathf.Max(1, _itemsByCategoriy.Count - 5);
				}

				scrollRect.horizontalNormalizedPosition = target;
			}

			if (onShopCategoryRebuilt == null)
				yield break;

			onShopCategoryRebuilt(SortCategory);
		}

		bool IsItemHiddenByEvent(BB_Item item)
		{
			// This can run from GenerateScrollView before Start has injected dependencies, so
			// injection is done on demand here.
			if (_ingameEventController == null)
				ContainerHolder.Container.BuildUp(this);

			// Owned items are never hidden, and neither are items without an offer or without an
			// Event cost.
			if (_playerInventory.HaveItem(item._dBidx))
				return false;

			CurrencyOffer offer = item.GetComponentSafe<CurrencyOffer>();

			if (offer == null)
				return false;

			bool hasEventCost = false;

			for (int i = 0; i < offer._costsList.Count; i++)
			{
				if (offer._costsList[i].Type == CurrencyType.Event)
				{
					hasEventCost = true;
					break;
				}
			}

			if (!hasEventCost)
				return false;

			bool eventActive = false;
			bool haveEvent = _ingameEventController.IsEventActive();

			if (eventActive && haveEvent)
				return false;

			return true;
		}

		bool IsItemHiddenByRaid(BB_Item item)
		{
			// An unowned item is hidden as soon as any of its costs uses the RaidEvent currency;
			// owned items and items without an offer stay visible.
			if (_playerInventory.HaveItem(item._dBidx))
				return false;

			CurrencyOffer offer = item.GetComponentSafe<CurrencyOffer>();

			if (offer == null)
				return false;

			for (int i = 0; i < offer._costsList.Count; i++)
			{
				if (offer._costsList[i].Type == CurrencyType.RaidEvent)
				{
					return true;
				}
			}

			return false;
		}
	}
