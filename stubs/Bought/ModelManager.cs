// Stand-in for the bought remote settings service, as a small working replacement: there is no
// server, so the values that the modules describe are the settings that they read.
using System.Collections.Generic;
using Common.Managers;
using Common.Model;

namespace Bought
{
    public class ModelManager : Manager
    {
        private List<ModelModule> modules;

        protected virtual List<ModelModule> ConstructModelModules()
        {
            return new List<ModelModule>();
        }

        public override void Init()
        {
            modules = ConstructModelModules();
            var description = new ModelDescription();
            foreach (var module in modules)
            {
                module.FillModelDescription(description);
            }
            foreach (var module in modules)
            {
                module.settings = description;
            }
            foreach (var module in modules)
            {
                module.OnModelDownloaded();
            }
        }
    }
}
