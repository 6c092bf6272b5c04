using System.Collections.Generic;
using ElvaLia;
using UnityEngine;

/// <summary>
/// Esta clase controla todos los aspectos relacionados con los omnitrixs de Eltanix.
/// </summary>
namespace Eltanix
{
    public class OmnitrixManager : Singleton<OmnitrixManager>
    {
        /// <summary>
        /// Esta constante define la key que se utilizará para almacenar los datos los los omnitrix.
        /// </summary>
        public const string JSON_SECTION_TAG = "Omnitrix_data";

        /// <summary>
        /// Esta constante define la ruta en la que se encuentran los datos correspondientes a la definición de los
        /// omnitrix.
        /// </summary>
        public const string OMNITRIX_PATH = "Omnitrix/";

        public const string OMNITRIX_ID = "Omnitrix";

        /// <summary>
        /// Objeto que contiene los datos del JSON donde se han configurado los datos de los tipos de omnitrix que hay.
        /// </summary>
        [HideInInspector]
        public OmnitrixListData OmnitrixData;

        /// <summary>
        /// Referencia al Data Manager.
        /// </summary>
        protected DataManager DataManager;

        public virtual void Init(bool forceLoad = false)
        {
            DataManager = GameManager.Instance.DataManager;
            // Cargamos todos los omnitrix
            LoadAllOmnitrix(forceLoad);
        }

        #region OmnitrixData

        /// <summary>
        /// Reloads only when nothing is cached or forceLoad is set; otherwise the cached list is
        /// returned as is.
        /// </summary>
        protected virtual OmnitrixListData LoadAllOmnitrix(bool forceLoad = false)
        {
            if (OmnitrixData == null || forceLoad)
            {
                OmnitrixData = new OmnitrixListData();
                // The fresh instance above is replaced at once; LoadOmnitrixData builds its own.
                OmnitrixData = LoadOmnitrixData(forceLoad);
            }
            
            return OmnitrixData;
        }

        /// <summary>
        /// Carga todos la Omnitrix.
        /// </summary>
        /// <param name="forceLoad">Si es <c>true</c>, indica que se desea eliminar cualquier información de Omnitrix
        /// que hubiese cargada.</param>
        /// <returns>Objeto con todos los datos de Omnitrix.</returns>
        
        public virtual OmnitrixListData LoadOmnitrixData(bool forceLoad = false)
        {
            // OmnitrixData is reset before loading, so a missing controller or empty data leaves
            // an empty list, while malformed or list-less JSON leaves it null.
            OmnitrixData = new OmnitrixListData();

            // Obtenemos los datos de los omnitrix
            // Cargamos los datos del JSON
            string skinJSONInfo = null;
            if (DataManager != null)
            {
                DataManager.Init(false);

                DataController tController = DataManager.GetDataController((int)Ben10DataControllerType.Omnitrix);

                if (tController != null)
                {
                    skinJSONInfo = tController.Data;
                }
            }

            if (!string.IsNullOrEmpty(skinJSONInfo))
            {
                // Deserialize returns null when the JSON has no usable "omnitrix" list, so
                // OmnitrixData can end up null here.
                OmnitrixData = OmnitrixData.Deserialize(skinJSONInfo);
            }

            return OmnitrixData;
        }

        /// <summary>
        /// Método para guardar los datos de los omnitrix.
        /// </summary>
        /// <param name="Omnitrixes">Omnitrixes.</param>
        public virtual void SaveOmnitrixData(Omitrixes Omnitrixes)
        {
            List<OmnitrixData> savedSkins = new List<OmnitrixData>();

            // Runtime omnitrix are converted only when definitions are already loaded; otherwise
            // an empty list is passed on, which the overload ignores without saving.
            if (OmnitrixData != null && OmnitrixData.Omnitrix != null && OmnitrixData.Omnitrix.Count > 0)
            {
                foreach (Omnitrix o in Omnitrixes.Omnitrixes)
                {
                    if (o != null)
                    {
                        OmnitrixData oData = o.ToData();

                        savedSkins.Add(oData);
                    }
                }
            }
            SaveOmnitrixData(savedSkins);
        }

        /// <summary>
        /// Método para guardar la información de los omnitrix.
        /// </summary>
        /// <param name="omnitrixData">Lista de omnitrix.</param>
        public virtual void SaveOmnitrixData(List<OmnitrixData> omnitrixData)
        {
            OmnitrixListData tData = new OmnitrixListData();

            if (omnitrixData != null && omnitrixData.Count > 0)
            {
                // Ensamblamos todos los omnitrix en un único objeto
                foreach (OmnitrixData skin in omnitrixData)
                {
                    // A repeated Id keeps the last entry in the list.
                    tData.Omnitrix[skin.Id] = skin;
                }

                if (DataManager != null)
                {
                    DataManager.Init(false);

                    // Serializamos
                    DataManager.GetDataController((int)Ben10DataControllerType.Omnitrix).SetNewData<OmnitrixListData>(tData);
                    DataManager.GetDataController((int)Ben10DataControllerType.Omnitrix).SaveData(null, null);

                }
                // Forces a reload so the cached definitions match what was just saved.
                LoadAllOmnitrix(true);
            }
        }

        #endregion
        #region PlayerOmnitrixData

        /// <summary>
        /// Método para guardar los datos de omnitrix del player.
        /// </summary>
        public virtual void SavePlayerOmnitrixLevelData()
        {
            Ben10GameManager.Instance.Ben10PlayerManager.SavePlayer();
        }

        #endregion

        #region Monobehaviour implementation

        /// <summary>
        /// Serie de operaciones que se desean realizar durante el evento "Awake" del objeto.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            
        }

        /// <summary>
        /// Serie de operaciones que se desean realizar durante el evento "OnEnable" del objeto.
        /// </summary>
        protected virtual void OnEnable()
        {
            BindEvents();
        }

        /// <summary>
        /// Serie de operaciones que se desean realizar durante el evento "OnDisable" del objeto.
        /// </summary>
        protected virtual void OnDisable()
        {
            UnBindEvents();
        }

        #endregion

        #region Events

        /// <summary>
        /// Método encapsulado que agrupa la definición e inicialización de modificadores para el trigger del evento.
        /// </summary>
        protected virtual void BindEvents()
        {

        }

        /// <summary>
        /// Método encapsulado que agrupa la definición e inicialización de modificadores para el trigger del evento.
        /// </summary>
        protected virtual void UnBindEvents()
        {

        }

        #endregion

        #region OmnitrixLevels

        public virtual PlayerOmnitrixData GetPlayerOmnitrixLevelData() 
        {
            return ((Ben10PlayerManager)Ben10GameManager.Instance.PlayerManager).GetPlayerOmnitrixData();
        }

        public virtual OmnitrixLevelData GetLevelData(int level, string OmnitrixId) 
        {
            OmnitrixLevelData data = null;

            if (! string.IsNullOrEmpty(OmnitrixId))
            {
                if (OmnitrixData != null && OmnitrixData.Omnitrix != null && OmnitrixData.Omnitrix.ContainsKey(OmnitrixId))
                {
                    List<OmnitrixLevelData> levels = OmnitrixData.Omnitrix [OmnitrixId].Levels;
                    // Levels are 1-based while the list is 0-based: level 1 reads Levels[0], level
                    // 3 reads Levels[2]; level 0 or below, or past the end, returns null.
                    int levelIndex = level - 1;
                    if (levels != null && levelIndex >= 0 && levels.Count > levelIndex)
                    {
                        data = levels [levelIndex];
                    }
                }
            }
                
             return data;
        }
                
        public virtual void AddExperience(float experience) 
        {
            PlayerOmnitrixData data = GetPlayerOmnitrixLevelData();
            if (data != null)
            {
                // Experience only accumulates here; reaching a new level is left to GoUpLevel.
                data.Exp += experience;

                SavePlayerOmnitrixLevelData();
            }
        }

        public virtual void GoUpLevel(OmnitrixLevelData levelData, string omnitrixId) 
        {
            if (levelData != null)
            {
                PlayerOmnitrixData playerData = GetPlayerOmnitrixLevelData();
                if (playerData != null)
                {
                    // Levelling up resets experience to zero, so any surplus over the threshold is
                    // dropped.
                    playerData.Exp = 0;
                    playerData.Level = levelData.Level;

                    SavePlayerOmnitrixLevelData();
                }
            }
        }

        public virtual int GetMaxOmnitrixLevel()
        {
            int result = -1;

            if (OmnitrixData != null && OmnitrixData.Omnitrix.ContainsKey(OMNITRIX_ID))
            {
                // Reads only the entry with id "Omnitrix"; this throws if that entry has no Levels
                // list. -1 means no definitions are loaded or that id is missing.
                result = OmnitrixData.Omnitrix [OMNITRIX_ID].Levels.Count;
            }

            return result;
        }

        #endregion
    }

}
