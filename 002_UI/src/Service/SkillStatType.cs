using System.Reflection;
using Proto;

namespace Service
{
    /// <summary>
    /// Wraps a Proto.SkillStat.Type with a name key and a display order, as Attribute does for
    /// attributes.
    /// </summary>
    public class SkillStatType
    {
        public SkillStatType(Proto.SkillStat.Type type)
        {
            Type = type;
        }

        public Proto.SkillStat.Type Type { get; private set; }

        /// <summary>
        /// "SkillStat" followed by the wire name in Pascal case; for example ENEMY_DAMAGE_MAX gives
        /// "SkillStatEnemyDamageMax".
        /// </summary>
        public string Name
        {
            get { return "SkillStat" + PascalCase(WireName(Type)); }
        }

        public string ShortName
        {
            get { return Name + "Short"; }
        }

        /// <summary>
        /// Wire order.
        /// </summary>
        public int SortIndex
        {
            get { return (int)Type; }
        }

        /// <summary>
        /// The enum also holds the client's other spellings of each value; the wire name is the
        /// upper-case one.
        /// </summary>
        private static string WireName(Proto.SkillStat.Type type)
        {
            foreach (FieldInfo field in typeof(Proto.SkillStat.Type).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                if ((Proto.SkillStat.Type)field.GetValue(null) == type && field.Name == field.Name.ToUpperInvariant())
                {
                    return field.Name;
                }
            }
            return type.ToString();
        }

        private static string PascalCase(string name)
        {
            string result = string.Empty;
            foreach (string part in name.Split('_'))
            {
                if (part.Length > 0)
                {
                    result += part.Substring(0, 1).ToUpperInvariant() + part.Substring(1).ToLowerInvariant();
                }
            }
            return result;
        }
    }
}
