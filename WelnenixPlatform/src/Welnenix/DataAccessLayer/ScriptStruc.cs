/*
 * Immutable description of one conversion step: an embedded script given by database, script type
 * and name, or inline SQL. Each constructor sets only its own properties; the others keep null or
 * their default value.
 */
namespace Welnenix.DataAccessLayer
{
    /// <summary>One step of a conversion: an embedded script, or inline SQL.</summary>
    public class ScriptStruc
    {
        public ResourceHelper.SQLScriptDB DB { get; private set; }
        public ResourceHelper.SQLScriptType Type { get; private set; }
        public string ScriptName { get; private set; }
        public string InlineSQL { get; private set; }

        public ScriptStruc(ResourceHelper.SQLScriptDB db, ResourceHelper.SQLScriptType type, string scriptName)
        {
            DB = db;
            Type = type;
            ScriptName = scriptName;
        }

        public ScriptStruc(string inlineSQL)
        {
            InlineSQL = inlineSQL;
        }
    }
}
