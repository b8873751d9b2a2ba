using System.Windows.Forms;

namespace AlnoZa.AppFxApi
{
    /// <summary>
    /// A program's extension: it is told about each step (DoAction) and may answer with a result
    /// that replaces the program's own handling, and it may hold properties for the program.
    /// </summary>
    public interface IExtender
    {
        object DoAction(Defs.ACT action, Form form, object arg1, object arg2);

        object Get(Defs.PN name);

        object Get(string name);
    }

    /// <summary>
    /// The extender of a program that has no extension: it handles no step and holds no property,
    /// so every answer is null and the program keeps its own behaviour.
    /// </summary>
    public class DummyExtender : IExtender
    {
        public object DoAction(Defs.ACT action, Form form, object arg1, object arg2)
        {
            return null;
        }

        public object Get(Defs.PN name)
        {
            return null;
        }

        public object Get(string name)
        {
            return null;
        }
    }
}
