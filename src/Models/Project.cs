using static BaseLib.CommonProgrammInfo;
using System;
using System.Collections.Generic;

namespace MarinerSetup.Models
{
  /// <summary>
  /// Project information.
  /// It describes type, names, codes for project.
  /// </summary>
  public class Project
  {
    #region Properties and fields

    /// <summary>
    /// Get type of current project.
    /// </summary>
    public ProjectName ProjectType { get; private set; }
    
    /// <summary>
    /// Get full name of current project.
    /// </summary>
    public string ProjectFullName { get; private set; }

    /// <summary>
    /// Get or set short name of current project.
    /// </summary>
    public string ProjectShortName { get; private set; }

    /// <summary>
    /// List of codes of other products (projects) which are required for work of current project.
    /// </summary>
    public Dictionary<TypeModule, List<string>> OtherProductCodes { get; set; }

    #endregion

    #region Constructors

    /// <summary>
    /// Create an instanc of Project.
    /// </summary>
    /// <param name="project">Type of project</param>
    /// <param name="projectFullName">Full (load) name of project</param>
    /// <param name="projectShortName">Short (file system) name of project.</param>
    public Project(ProjectName project, string projectFullName, string projectShortName)
    {
      this.ProjectType = project;
      this.ProjectFullName = projectFullName;
      this.ProjectShortName = projectShortName;
    }

    /// <summary>
    /// Create an instance of Project with short name of project the same as ProjectType. 
    /// </summary>
    /// <param name="project">Type of project</param>
    /// <param name="projectFullName">Full name of project</param>
    public Project(ProjectName project, string projectFullName): this(project, projectFullName, project.ToString())
    {
    }

    #endregion
  }
}
