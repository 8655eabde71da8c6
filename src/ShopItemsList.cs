/*
 * Keeps a static catalog of ShopItem values. InitItems empties it and adds a level-1 firepower
 * item and a level-1 laser item, priced from the static cost fields with icons from Config.
 * ReturnItem returns a copy of an entry by index, or an invalid placeholder when the index is out
 * of range, so InitItems must run before lookups return real items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;



namespace Chronoblast
{
    public static class ShopItemsList
    {

        public static List<ShopItem> maStandardItems = new List<ShopItem>();

        public static void InitItems()
        {

            // Clearing first keeps repeated calls from duplicating items.
            maStandardItems.Clear();

            AddItem(maStandardItems,
                eShopItemCategory.firepower,
                1,
                fpCost,
                Config.ShopIcon_fire1);

            AddItem(maStandardItems,
    eShopItemCategory.laser,
    1,
    laserCost,
    Config.ShopIcon_laser1);
        }

        /// <summary>
        /// ShopItem is assigned field by field without new, so it is a struct and callers get a
        /// copy, not the stored entry.
        /// </summary>
        public static ShopItem ReturnItem(int index)
        {

            ShopItem lItem;

            // With the two items from InitItems, index 2 or -1 yields category invalid, level 0
            // and cost 0.
            if (index < 0 || index >= maStandardItems.Count)
            {
                lItem.mCategory = eShopItemCategory.invalid;
                lItem.mItemLevel = 0;
                lItem.mCost = 0;
                lItem.mIcon = Config.nulltexture;

                return lItem;
            }

            lItem.mCategory = maStandardItems[index].mCategory;
            lItem.mItemLevel = maStandardItems[index].mItemLevel;
            lItem.mCost = maStandardItems[index].mCost;
            lItem.mIcon = maStandardItems[index].mIcon;

            return lItem;
        }


        public static void AddItem(List<ShopItem> lShopList, 
            eShopItemCategory lCategory, 
            int lLevel,
            float lCost,
            SpriteSheet lIcon)
        {
            ShopItem lItem;

            lItem.mCategory = lCategory;
            lItem.mItemLevel = lLevel;
            lItem.mCost = lCost;
            lItem.mIcon = lIcon;

            lShopList.Add(lItem);
        }

        /// <summary>
        /// Costs are copied into items when InitItems runs, so changing a field afterward only
        /// affects a later InitItems.
        /// </summary>
        public static float fpCost = 1000;
        public static float fp2Cost = 400;
        public static float fp3Cost = 800;
        public static float laserCost = 2000;
        public static float laser2Cost = 1250;
        public static float laser3Cost = 2000;
        public static float shieldCost = 600;
        public static float shield2Cost = 250;
        public static float shield3Cost = 600;

        public static float stasisCost = 5000;
        public static float panCost = 10000;
    }

}
