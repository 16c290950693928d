/*
 * Fills one grid cell of a special-offer list. Each public Initialize overload first restarts the
 * cell's appear tweens, delayed by its grid index. It then writes the count and localized name
 * labels and shows one of two image widgets. Consumable entries use a sprite from the consumables
 * atlas. Customization items use their character icon when it is set, and the customization atlas
 * otherwise. Skill profiles use their icon sprite.
 */
using UnityEngine;
using FatalFight.Shop;

namespace FatalFight.Shop
{
    public class SpecialOffersItemTab : MonoBehaviour
    {
        /// <summary>
        /// Only child tweeners whose tweenGroup equals this value are delayed and restarted.
        /// </summary>
        public int AppearTweenGroup = 8;
        /// <summary>
        /// Seconds of delay added per grid index; for example, index 3 with 0.2 gives a 0.6 second
        /// delay.
        /// </summary>
        public float AppearDelayPerIndex = 0.2f;

        [SerializeField]
        UILabel LabelCount;
        [SerializeField]
        UISprite ItemSprite;
        [SerializeField]
        UI2DSprite SimpleSprite;
        [SerializeField]
        UILabel LabelName;

        [SerializeField]
        UIAtlas ConsumablesAtlas;
        [SerializeField]
        UIAtlas CustomizationAtlas;

        public void Initialize(MainPackShopItem.PurchasedItemsEntry item, int indexGrid)
        {
            Initialize(indexGrid);            

            LabelCount.text = "x" + item.amount.ToString();
            LabelName.text = Localization.Get(item.descriptionKey);
            // Falls back to the raw description key when localization gives null or empty text, so
            // the label is never left blank for a key.
            if (LabelName.text == null || LabelName.text.Length == 0)
            {
                LabelName.text = item.descriptionKey;
            }

            // Every overload enables one image widget and disables the other, so a reused cell
            // never shows the image left from an earlier call.
            SimpleSprite.enabled = false;
            ItemSprite.enabled = true;
            ItemSprite.atlas = ConsumablesAtlas;
            ItemSprite.spriteName = item.spriteName;
        }

        public void Initialize(ShopItem item, int indexGrid)
        {
            Initialize(indexGrid);

            LabelCount.text = "x1";
            LabelName.text = Localization.Get(item.NameKey);

            // A customization item without a character icon takes the atlas branch below.
            if (item is CustomizationShopItem && (item as CustomizationShopItem).CharacterIconSprite != null)
            {
                ItemSprite.enabled = false;
                SimpleSprite.enabled = true;
                SimpleSprite.sprite2D = (item as CustomizationShopItem).CharacterIconSprite;
            }
            else
            {
                SimpleSprite.enabled = false;
                ItemSprite.enabled = true;
                ItemSprite.atlas = CustomizationAtlas;
                ItemSprite.spriteName = item.SpriteName;
            }
        }

        public void Initialize(SkillProfile item, int indexGrid)
        {
            Initialize(indexGrid);

            LabelCount.text = "x1";
            LabelName.text = Localization.Get(item.NameKey);

            ItemSprite.enabled = false;
            SimpleSprite.enabled = true;
            SimpleSprite.sprite2D = item.IconSprite;
        }

        public void OnNotificatiobnEnded(UITweener tweener, UIButton button)
        {
            // Stops the tweener, then sets the button's default colour to full opacity while
            // keeping its red, green and blue values.
            tweener.enabled = false;

            Color newColor = button.defaultColor;
            newColor.a = 1;
            button.defaultColor = newColor;
        }


        private void Initialize(int indexInGrid)
        {
            // Passing true includes inactive children, so tweens on hidden objects are also reset
            // and replayed from the start.
            UITweener[] tweens = GetComponentsInChildren<UITweener>(true);
            foreach (var tween in tweens)
            {
                if (tween.tweenGroup == AppearTweenGroup)
                {
                    tween.delay = indexInGrid * AppearDelayPerIndex;
                    tween.ResetToBeginning();
                    tween.PlayForward();
                }
            }
        }
    }
}
