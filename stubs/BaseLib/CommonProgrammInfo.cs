// Stand-in for the maker's BaseLib library (not served by any package registry): the description of
// a program, its modules and projects.
namespace BaseLib
{
    public class CommonProgrammInfo
    {
        public enum TypeModule
        {
            Unknown,
            Setup,
            Advanced,
            Common,
            Server,
            Mariner,
            Ship,
            Editors,
            Algorithms,
            Static_calculus,
            Tactics,
            Spts
        }

        public enum ProjectName
        {
            Marinos,
            Equipage,
            Spts,
            Dynamica
        }

        public string ProgramName { get; set; }

        public TypeModule Module { get; set; }

        public ProgramVersion Version { get; set; }
    }

    public class ProgramVersion
    {
        private readonly int[] _numbers;

        public ProgramVersion(int[] numbers)
        {
            _numbers = numbers;
        }

        public override string ToString()
        {
            return string.Join(".", _numbers);
        }
    }
}
