using System;
using CoreFramework;
using TMPro;
using UnityEngine;

namespace FrameworkOverlay
{
    /// <summary>
    /// Shows a game's name; pressing it raises OnSelected with that game.
    /// </summary>
    public class GameItem : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI m_nameText;

        public GameData m_gameData { get; private set; }

        public event Action<GameData> OnSelected;

        public void Initialise(GameData gameData)
        {
            m_gameData = gameData;
            m_nameText.SafeText(gameData.m_name);
        }

        public void OnGamePressed()
        {
            OnSelected.SafeInvoke(m_gameData);
        }
    }
}
