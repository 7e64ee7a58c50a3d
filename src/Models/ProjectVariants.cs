/*
 * Keeps a static list of the projects the setup knows. The static constructor fills it once,
 * before the first use of Projects. Each entry pairs a ProjectName with a full name and a short
 * name, and may map module types to product-code GUID strings of other products that project
 * needs. Projects has a public setter, so other code can replace the whole list.
 */
using static BaseLib.CommonProgrammInfo;
using System.Collections.Generic;

namespace MarinerSetup.Models
{
  /// <summary>
  /// Collection of projects to install.
  /// </summary>
  public static class ProjectVariants
  {
    #region Properties

    /// <summary>
    /// Get or set list of all installing projects.
    /// </summary>
    public static List<Project> Projects { get; set; }

    #endregion

    #region Constructors
    /// <summary>
    /// Initiaization of project collection.
    /// </summary>
    static ProjectVariants()
    {      
      Projects = new List<Project>();
      // Marinos and products
      Project pms = new Project(ProjectName.Marinos, "MARINOS", "PMS");
      // Only Marinos passes an explicit short name ("PMS"). The others use the two-argument
      // constructor, so ProjectName.Equipage gets the short name "Equipage".
      pms.OtherProductCodes = new Dictionary<TypeModule, List<string>>{
            {TypeModule.Editors, new List<string>{"{772632D0-522E-4F3C-9634-60B4DF91CFF4}"}},
            {TypeModule.Algorithms, new List<string>{"{6B7AE8C4-D0FB-4DCE-8916-1026470FD14A}"}},
            {TypeModule.Static_calculus, new List<string>{"{EF77CB79-36B3-42B3-84F8-875E597CCAB4}"}}
          };
      Projects.Add(pms);

      // Equipage
      Project equipage = new Project(ProjectName.Equipage, "EQUIPAGE");
      equipage.OtherProductCodes = new Dictionary<TypeModule, List<string>>{
            {TypeModule.Tactics, new List<string>{"{34F83FBA-C5E8-4C21-853E-74EBD2B38312}"}}
          };
      Projects.Add(equipage);

      // SPTS
      Project spts = new Project(ProjectName.Spts, "Ship Personnel Training System");
      spts.OtherProductCodes = new Dictionary<TypeModule, List<string>>{
            {TypeModule.Spts, new List<string>{"{BCEE647C-8B25-491D-BDE1-B14115ABC04B}"}}
          };
      Projects.Add(spts);
      // Dynamica
      Project dyn = new Project(ProjectName.Dynamica, "DYNAMICA");
      // Dynamica gets no OtherProductCodes, so that property stays null and readers must check for
      // null.
      Projects.Add(dyn);
    }  

    #endregion
  }
}
