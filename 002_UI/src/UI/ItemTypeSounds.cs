/*
 * Plays an inspector-assigned audio clip through NGUI for an item type; only the five types with a
 * branch below make a sound, and any other type plays nothing.
 */
using System;
using UnityEngine;

namespace UI
{
    public class ItemTypeSounds : MonoBehaviour
    {
        public AudioClip TypeEquipmentSound;
        public AudioClip TypeKeySound;
        public AudioClip TypePotionSound;
        public AudioClip TypeSkillSound;
        public AudioClip TypeSubstanceSound;

        #region Custom

        /// <summary>
        /// Branches are tested in order with equality, and each matching branch plays exactly one
        /// clip.
        /// </summary>
        public void PlayTypeSound (Proto.ItemModel.Type type)
        {
            if (type == Proto.ItemModel.Type.EQUIPMENT)
            {
                NGUITools.PlaySound (TypeEquipmentSound);
            }
            else if (type == Proto.ItemModel.Type.KEY)
            {
                NGUITools.PlaySound (TypeKeySound);
            }
            else if (type == Proto.ItemModel.Type.POTION)
            {
                NGUITools.PlaySound (TypePotionSound);
            }
            else if (type == Proto.ItemModel.Type.SKILL)
            {
                NGUITools.PlaySound (TypeSkillSound);
            }
            else if (type == Proto.ItemModel.Type.SUBSTANCE)
            {
                NGUITools.PlaySound (TypeSubstanceSound);
            }
        }

        #endregion Custom
    }
}
