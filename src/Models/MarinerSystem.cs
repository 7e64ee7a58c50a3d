/*
 * Wraps one program-initialization record together with the project declaration that matches it,
 * and exposes names, an install folder, a version, a setup mode and product codes. The constructor
 * parses the record's project name into an enum and looks up the single declared project of that
 * type. Each property reads the record or the project on every access, so nothing is cached.
 * Strings that depend on the module use the private module label, and they add it only when the
 * module is not Unknown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseLib;
using BaseLib.Project_features;
using MarinerSetup.Installations;
using MarinerSetup.Models.Installations;


namespace MarinerSetup.Models
{
    public class MarinerSystem: IInstallSystem
    {
        Project _project = null;
        ProgramInitialization _initialization = null;

        public string Name
        {
            get
            {
                // For example, project "P" with module Mariner gives "P Independent Company",
                // while module Unknown gives just "P".
                return Module != CommonProgrammInfo.TypeModule.Unknown ? string.Format("{0} {1}", _project.ProjectFullName, moduleName) : _project.ProjectFullName;
            }
        }

        public string ProjectFullName
        {
            get
            {
                return _project.ProjectFullName;
            }
        }

        public string ExeFileName
        {
            get
            {
                return _project.ProjectShortName;  
            }
        }

        public string RequiredInstallFolder
        {
            get
            {
                // Example: project "P", module Server and version "V" give "P For Server V"; with
                // module Unknown the result is "P V".
                return Module != CommonProgrammInfo.TypeModule.Unknown ? string.Format("{0} For {1} {2}", _project.ProjectFullName, moduleName, Version) : string.Format("{0} {1}", _project.ProjectFullName, Version);
            }
        }

        public CommonProgrammInfo.TypeModule Module
        {
            get { return (CommonProgrammInfo.TypeModule)_initialization.Module; }
        }

        public string Version
        {
            get 
            { 
                return _initialization.Version;
            }
        }

        public string VersionForShow
        {
            get
            {
                return _initialization.TruncatedVersion;
            }
        }

        public SetupModeType SetupMode
        {
          get { return (SetupModeType)_initialization.SetupMode; }
        }

        public string ProductCode
        {
            get
            {
                return _initialization.ProductCode;
            }
        }

        public List<string> OtherProductCodes
        {
            get
            {
                // Returns null, not an empty list, when the project declares no product-code map
                // or has no entry for the current module.
                return _project.OtherProductCodes != null && _project.OtherProductCodes.ContainsKey(Module) ? _project.OtherProductCodes[Module] : null;
            }
        }

        public MarinerSystem(ProgramInitialization initialization)
        {
            _initialization = initialization;

            CommonProgrammInfo.ProjectName projectType;
            // A failed parse is only logged. Construction continues, and the lookup below runs
            // with the enum's default value.
            if (!Enum.TryParse<CommonProgrammInfo.ProjectName>(initialization.Project, out projectType))
                AppManager.WriteLog("Project is unknown!");

            // SingleOrDefault yields null when no declared project matches and throws if more than
            // one matches.
            _project = ProjectVariants.Projects.SingleOrDefault(p => p.ProjectType == projectType);

            if (_project == null)
                AppManager.WriteLog("Project is not declared!");
        }

       private string moduleName
       {
            get
            {
                // Advanced, Common and Server use the enum name itself; any module not listed
                // yields null.
                switch (Module)
                {
                    case CommonProgrammInfo.TypeModule.Advanced:
                    case CommonProgrammInfo.TypeModule.Common:
                    case CommonProgrammInfo.TypeModule.Server:
                        return Module.ToString();
                    case CommonProgrammInfo.TypeModule.Mariner:
                        return "Independent Company";
                    case CommonProgrammInfo.TypeModule.Ship:
                        return "Independent Ship";
                }

                return null;
            }

        }
    }
}
