// Test fixture: a target mod whose SettingsCategory is not a string, so Harmony refuses the prefix.
namespace OutlandGenes
{
    public class OutlandGenesMod
    {
        public int SettingsCategory
        {
            get { return 0; }
        }

        public void DoOptionsCategoryContents()
        {
        }
    }
}
