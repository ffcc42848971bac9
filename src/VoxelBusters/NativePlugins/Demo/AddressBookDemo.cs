/*
 * Declares state for an address book demo derived from NPDisabledFeatureDemo: contact records,
 * their textures, a GUI scroll view, a column width, a row height of 150 and a limit of 50.
 */
using UnityEngine;
using VoxelBusters.Utility;
using VoxelBusters.NativePlugins;

namespace VoxelBusters.NativePlugins.Demo
{
    public class AddressBookDemo : NPDisabledFeatureDemo
    {
        #region Properties

        private float m_eachColumnWidth;
        private AddressBookContact[] m_contactsInfo;
        private Texture[] m_contactPictures;
        private GUIScrollView m_contactsScrollView;

        private float m_eachRowHeight   = 150f;

        private int m_maxContactsToRender   = 50;

        #endregion
    }
}
