/*
 * Declares InventoryItem and ShopItem, two structs with identical fields that pair a shop category
 * and level with a cost and an icon sprite.
 */
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using System.Xml.Serialization;

namespace Chronoblast
{
    public struct InventoryItem
    {
        public eShopItemCategory mCategory;
        public int mItemLevel;
        public float mCost;
        public SpriteSheet mIcon;
    }

    public struct ShopItem
    {
        public eShopItemCategory mCategory;
        public int mItemLevel;
        public float mCost;
        public SpriteSheet mIcon;
    }
    
}
