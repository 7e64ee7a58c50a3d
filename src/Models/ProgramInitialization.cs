using BaseLib.Project_features;
using MarinerSetup.Properties;
using System;
using System.Reflection;
using System.Xml.Serialization;

namespace MarinerSetup.Models
{
    /// <summary>
    /// Класс с информацией, которая появляется в процессе установки Мадарины.
    /// </summary>
    [Serializable]
    public class ProgramInitialization
    {
        #region v3.7.0.0.11
        /// <summary>
        /// Проект.
        /// </summary>
        public string Project { get; set; }

        /// <summary>
        /// Модуль Мариноса.
        /// </summary>
        public int Module { get; set; } 

        #endregion

        #region v3.7.0.0.12

        /// <summary>
        /// Версия.
        /// </summary>
        public string Version { get; set; }
        #endregion

        #region v3.7.0.0.23
        /// <summary>
        /// Обрезанная версия.
        /// </summary>
        public string TruncatedVersion { get; set; } 
        #endregion

        #region v3.7.0.0.40
        /// <summary>
        /// Код режима установки.
        /// </summary>
        public int SetupMode { get; set; }

        /// <summary>
        /// Properties are added in version regions; an older file without them still deserializes,
        /// and the missing values stay at their defaults.
        /// </summary>
        public string ProductCode { get; set; } 
        #endregion
    }
}
