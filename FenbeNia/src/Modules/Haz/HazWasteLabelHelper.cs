/*
 * Label helper with two parameterless methods whose bodies are empty, so calls do nothing.
 */
namespace FenbeNia.Modules.Haz
{
    public class HazWasteLabelHelper
    {
        public void GenerateLabel()
        {
        }

        public void PrintLabel()
        {
        }
    }
}
