// Stand-in for Unity's engine: the languages a system may report.
namespace UnityEngine
{
    public enum SystemLanguage
    {
        Chinese,
        English,
        French,
        German,
        Italian,
        Japanese,
        Korean,
        Portuguese,
        Russian,
        Spanish,
        Ukrainian,
        Unknown
    }
}
