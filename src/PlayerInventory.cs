/*
 * Tracks one player's upgrade levels, cash and items. Shop purchases go through AddItem, which
 * checks capacity, cash and per-category caps and returns a status code: 100 for success, or 101
 * to 108 for the reason it refused. Level pickups go from ProcessLevelPickup through AddBonusItem
 * into maPlayerPickups. ReprocessStats derives the firepower, laser and shield levels from the
 * item lists, so it must run after those lists change. The class setters throw until Init has
 * supplied the game.
 */
using System.Collections.Generic;
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Chronoblast
{
    public class PlayerInventory
    {
        public int mnPlayerFirePower;
        public int mnLaserLevel;
        public int mnPlayerRateOfFire;
        public int mnPlayerShieldLevel;
        public bool mbPlayerHasPan;
        public bool mbPlayerHasStasis;
        public int mnStasisAvailable;
        /// <summary>
        /// Cash is a float that starts at 30000 in the constructor; purchases subtract mCost and
        /// HuntAndDestroy adds it back.
        /// </summary>
        public float mnPlayerCash;
        /// <summary>
        /// Written by SetClass; SetPrimaryClass writes mShipClass instead.
        /// </summary>
        public eChosenShip mClass;
        
        public eSupportClass mSupportClass;
        public eChosenShip mShipClass;
        public ePilotClass mPilotClass;
        
        /// <summary>
        /// Receives every purchase that is not firepower, shields or laser. AddItem holds only this
        /// list to 10 items, and ReprocessStats never reads it.
        /// </summary>
        public List<InventoryItem> maPlayerInventory = new List<InventoryItem>();
        public List<InventoryItem> maPlayerMainGun = new List<InventoryItem>();
        public List<InventoryItem> maPlayerAltFire = new List<InventoryItem>();
        public List<InventoryItem> maPlayerShields = new List<InventoryItem>();
        public List<InventoryItem> maPlayerPickups = new List<InventoryItem>();

        private int mnUniqueID;
        private Game1 mGame;
        
        public PlayerInventory(int lnUniqueID)
        {
            //defaults at lvl1
            mnPlayerFirePower = 0;
            // mnLaserLevel keeps its default of zero here; ReprocessStats later raises all three
            // levels to at least 1.
            mnPlayerRateOfFire = 0;
            mnPlayerShieldLevel = 0;
            mnPlayerCash = 30000;  //default value, to be overwritten if we have a save
            mClass = eChosenShip.INVALID;
            mnUniqueID = lnUniqueID;
        }

        public void PrepareSave()
        {
        }
        
        public void SetPrimaryClass(eChosenShip lClass)
        {
			// Each class setter requires Init to have run first, because mGame is only assigned
			// there.
			if (mGame == null)
			{
				throw (new Exception("You forgot to init the inventory system"));
			}
            mShipClass = lClass;
        }

        public void SetSecondaryClass(ePilotClass lClass)
        {
			if (mGame == null)
			{
				throw (new Exception("You forgot to init the inventory system"));
			}
            mPilotClass = lClass;
        }
        
        public void SetSupportClass(eSupportClass lClass)
        {
			if (mGame == null)
			{
				throw (new Exception("You forgot to init the inventory system"));
			}
            mSupportClass = lClass;
        }
        
        #region old
        public void SetClass(eChosenShip lClass)
        {
			if (mGame == null)
			{
				throw (new Exception("You forgot to init the inventory system"));
			}

            mClass = lClass;
        }
        #endregion

        public void Init(Game1 lGame)
        {
            mGame = lGame;
        }

        //item added via store
        public int AddItem(ShopItem lItem)
        {
            // InventoryItem is filled field by field without new, so it is a value type copied
            // from the shop item.
            InventoryItem lNewItem;
            lNewItem.mCategory = lItem.mCategory;
            lNewItem.mItemLevel = lItem.mItemLevel;
            lNewItem.mCost = lItem.mCost;
            lNewItem.mIcon = lItem.mIcon;

            // The 10-item limit counts only maPlayerInventory, yet it also blocks firepower,
            // shield and laser purchases, which go to other lists.
            if (maPlayerInventory.Count >= 10)
            {
                return 101;
            }

            // This check comes before the category caps, so a player short of cash gets 102 even
            // when the item would also break a cap.
            if (mnPlayerCash < lItem.mCost)
            {
                return 102;
            }
            
            //main guns
            if (lItem.mCategory == eShopItemCategory.firepower)
            {
                // Example: firepower 6 plus a level-3 item gives 9, above the cap of 8, so 103 is
                // returned and nothing is charged.
                if ((mnPlayerFirePower+lItem.mItemLevel) > 8)
                {
                    return 103;
                }
                else
                {
                    maPlayerMainGun.Add(lNewItem);
                    mnPlayerCash = mnPlayerCash - lNewItem.mCost;
                    // Raises the level by one whatever the item's level; the item's full level is
                    // counted when ReprocessStats next runs, which this branch does not call.
                    mnPlayerFirePower++;
                    return 100;
                }
            }
            //shields
            else if (lItem.mCategory == eShopItemCategory.shields)
            {
                // Shields are capped at 12, with refusal code 104.
                if ((mnPlayerShieldLevel + lItem.mItemLevel) > 12)
                {                
                    return 104;
				}
				else
				{
                    maPlayerShields.Add(lNewItem);
					mnPlayerCash = mnPlayerCash - lNewItem.mCost;
					mnPlayerShieldLevel++;
                    return 100;
				}
			}
                //laser
            else if (lItem.mCategory == eShopItemCategory.laser)
            {
                // Laser is capped at 8, with refusal code 107; this laser level also gates pan
                // purchases below.
                if ((mnLaserLevel + lItem.mItemLevel) > 8)
                {
                    return 107;
				}
				else
				{
                    maPlayerAltFire.Add(lNewItem);
					mnPlayerCash = mnPlayerCash - lNewItem.mCost;
					mnLaserLevel++;
                    return 100;
				}
			}
            else if (lItem.mCategory == eShopItemCategory.stasis && mbPlayerHasStasis == true)
			{
				// Stasis is refused only when one is already held; otherwise it falls through to
				// the general inventory.
				return 105;   //do we have this already?
			}
            else if (lItem.mCategory == eShopItemCategory.pan)
            {
                if (mbPlayerHasPan)
                {
                    return 106; //do we already have a pan?
                }
                
                // A pan needs laser level 3 or more; once both pan checks pass it falls through to
                // the general add as well.
                if (mnLaserLevel < 3)
                {
                    return 108;
                }
            }
            
            //all other cases
            maPlayerInventory.Add(lNewItem);

            // Reached by any category other than firepower, shields and laser that was not refused
            // above; stats are rebuilt right after the charge.
            mnPlayerCash = mnPlayerCash - lNewItem.mCost;
            ReprocessStats();
            return 100;
        }

        public void EmptyInventory()
        {
			// Sets the levels back to 1 and clears only the general inventory. The main gun, alt
			// fire, shield and pickup lists stay, so the next ReprocessStats restores levels from
			// them.
			mnPlayerFirePower = 1;
			mnLaserLevel = 1;
			mnPlayerShieldLevel = 1;
            mbPlayerHasStasis = false;
            mbPlayerHasPan = false;
			maPlayerInventory.Clear(); //empty
        }

        public void Reset()
        {
            // Orders items by the underlying value of their category enum. List.Sort is not
            // stable, so items of the same category may change order.
            maPlayerInventory.Sort((p1, p2) => p1.mCategory.CompareTo(p2.mCategory));
            ReprocessStats();
        }

        public void NotifyPlayerDied()
        {
            // Stats are not recomputed here, so levels gained from pickups remain until
            // ReprocessStats next runs.
            maPlayerPickups.Clear(); //empty
        }

        /// <summary>
        /// Rebuilds the levels from scratch. Each starts at 1, then item levels are added from the
        /// main gun, alt fire and shield lists and then from pickups, with caps of 8 for firepower
        /// and laser and 12 for shields applied after each item. Example: main gun items of level 1
        /// and 3 give 5, a fire2 pickup makes 7, and a fire3 pickup makes 10, which is clamped to
        /// 8.
        /// </summary>
        public void ReprocessStats()
        {
            mnPlayerFirePower = 1;
            mnLaserLevel = 1;
            mnPlayerShieldLevel = 1;
            mbPlayerHasStasis = false;
            mbPlayerHasPan = false;
            eShopItemCategory lCategory;
            int lnItemLevel;

            //Main Guns
            for (int i = 0; i < maPlayerMainGun.Count; i++)
            {
                lCategory = maPlayerMainGun[i].mCategory;
                lnItemLevel = maPlayerMainGun[i].mItemLevel;
                
                if (lCategory == eShopItemCategory.firepower)
                {
                    mnPlayerFirePower += lnItemLevel;
                }
                if (mnPlayerFirePower > 8)
                {
                    mnPlayerFirePower = 8;
                }
            }
            
            //Alt Fire (Laser Upgrades)
            for (int i = 0; i < maPlayerAltFire.Count; i++)
            {
                lCategory = maPlayerAltFire[i].mCategory;
                lnItemLevel = maPlayerAltFire[i].mItemLevel;
                
                if (lCategory == eShopItemCategory.laser)
                {
                    mnLaserLevel += lnItemLevel;
                }
                if (mnLaserLevel > 8)
                {
                    mnLaserLevel = 8;
                }
            }

            //Shields
            for (int i = 0; i < maPlayerShields.Count; i++)
            {
                lCategory = maPlayerShields[i].mCategory;
                lnItemLevel = maPlayerShields[i].mItemLevel;

                if (lCategory == eShopItemCategory.shields)
                {
                    mnPlayerShieldLevel += lnItemLevel;
                }
                if (mnPlayerShieldLevel > 12)
                {
                    mnPlayerShieldLevel = 12;
                }
            }

            //Pickups
            for (int i = 0; i < maPlayerPickups.Count; i++)
            {
                lCategory = maPlayerPickups[i].mCategory;
                lnItemLevel = maPlayerPickups[i].mItemLevel;
                
				//main gun upgrades
                if (lCategory == eShopItemCategory.firepower)
                {
                    mnPlayerFirePower += lnItemLevel;
                }
                
                // Rate of fire is raised only by pickups and has no cap here.
                if (lCategory == eShopItemCategory.rate)
                {
                    mnPlayerRateOfFire += lnItemLevel;
                }
                
                if (lCategory == eShopItemCategory.laser)
                {
                    mnLaserLevel += lnItemLevel;
                }

                if (lCategory == eShopItemCategory.pan)
                {
                    mbPlayerHasPan = true;
                }
                
                if (lCategory == eShopItemCategory.stasis)
                {
                    mbPlayerHasStasis = true;
                }

                if (mnPlayerFirePower > 8)
                {
                    mnPlayerFirePower = 8;
                }
                if (mnLaserLevel > 8)
                {
                    mnLaserLevel = 8;
                }
            }
            
            // Arcade mode overrides everything above and sets firepower and laser to 4.
            if (GameModeManager.GetGameMode() == eGameModes.arcade)
            {
                mnPlayerFirePower = 4;
                mnLaserLevel = 4;
            }
        }

        /// <summary>
        /// Removes the first general-inventory item of the given category and refunds its full
        /// cost. It does nothing when no item matches, and it leaves the stats for the caller to
        /// rebuild.
        /// </summary>
        public void HuntAndDestroy(eShopItemCategory lCat)
        {
            float lCurrCost;
            for (int i = 0; i < maPlayerInventory.Count; i++)
            {
                // The cost is read before RemoveAt shifts the later items down into index i.
                lCurrCost = maPlayerInventory[i].mCost;
                if (maPlayerInventory[i].mCategory == lCat)
                {
                    maPlayerInventory.RemoveAt(i);
                    mnPlayerCash = mnPlayerCash + lCurrCost;
                    return; //remove only one object
                }
            }
        }
        
        #region bonusitem process
        /// <summary>
        /// Turns a level bonus into a shop item: firepower or laser at level 1, 2 or 3. Any other
        /// bonus type leaves the category as none and throws, but only after the health cap below
        /// has run.
        /// </summary>
        public void ProcessLevelPickup(eBonusType lType, int lnPlayerIndex)
        {
            ShopItem lBonus;
            lBonus.mCategory = eShopItemCategory.none;
            lBonus.mCost = 0;
            lBonus.mIcon = Config.nulltexture;
            lBonus.mItemLevel = 0;

                if (lType == eBonusType.fire1)
                {
                    lBonus.mCategory = eShopItemCategory.firepower;
                    lBonus.mItemLevel = 1;
                    lBonus.mCost = ShopItemsList.fpCost;
                    lBonus.mIcon = Config.ShopIcon_fire1;
                }
                else if (lType == eBonusType.fire2)
                {
                    lBonus.mCategory = eShopItemCategory.firepower;
                    lBonus.mItemLevel = 2;
                    lBonus.mCost = ShopItemsList.fp2Cost;
                    lBonus.mIcon = Config.ShopIcon_fire2;
                }
                else if (lType == eBonusType.fire3)
                {
                    lBonus.mCategory = eShopItemCategory.firepower;
                    lBonus.mItemLevel = 3;
                    lBonus.mCost = ShopItemsList.fp3Cost;
                    lBonus.mIcon = Config.ShopIcon_fire3;
                }

                else if (lType == eBonusType.laser1)
                {
                    lBonus.mCategory = eShopItemCategory.laser;
                    lBonus.mItemLevel = 1;
                    lBonus.mCost = ShopItemsList.laserCost;
                    lBonus.mIcon = Config.ShopIcon_laser1;
                }
                else if (lType == eBonusType.laser2)
                {
                    lBonus.mCategory = eShopItemCategory.laser;
                    lBonus.mItemLevel = 2;
                    lBonus.mCost = ShopItemsList.laserCost;
                    lBonus.mIcon = Config.ShopIcon_laser2;
                }
                else if (lType == eBonusType.laser3)
                {
                    lBonus.mCategory = eShopItemCategory.laser;
                    lBonus.mItemLevel = 3;
                    lBonus.mCost = ShopItemsList.laserCost;
                    lBonus.mIcon = Config.ShopIcon_laser3;
                }

                // Caps the ship's health at 299 on every pickup, whatever the bonus type.
                if (Player.Players[lnPlayerIndex].Ship.Health > 299)
                {
                    Player.Players[lnPlayerIndex].Ship.Health = 299;
                }
            
            if (lBonus.mCategory == eShopItemCategory.none)
                throw(new Exception("Got a null item pickup. Wont THAT aggrevate your players? :)"));

            // The status from AddBonusItem is ignored, so a refused pickup is dropped without
            // notice before the stats are rebuilt.
            AddBonusItem(lBonus);
            ReprocessStats();
        }
        
        //bonus item added via level (e.g. powerup)
        public int AddBonusItem(ShopItem lItem)
        {
            // These codes have their own meanings, unrelated to AddItem's: 101 refuses shields,
            // 102 refuses firepower, and 100 accepts.
            if (lItem.mCategory == eShopItemCategory.shields)
            {
                return 101;
            }
            
            InventoryItem lNewItem;
            lNewItem.mCategory = lItem.mCategory;
            lNewItem.mItemLevel = lItem.mItemLevel;
            lNewItem.mCost = lItem.mCost;
            lNewItem.mIcon = lItem.mIcon;

            //cap on firepower pickups
            if (lNewItem.mCategory == eShopItemCategory.firepower && mnPlayerFirePower >= 4)
            {
                // The check uses the current level, which includes shop purchases, so a player
                // already at firepower 4 or more gets no further firepower pickups.
                return 102;
            }
            
            // Stats are not recomputed here; ProcessLevelPickup calls ReprocessStats afterwards.
            maPlayerPickups.Add(lNewItem);

            return 100;
        }
        #endregion

        public void DropPlayerItems(Vector2 lPosition)
        {
        }
    }
}
