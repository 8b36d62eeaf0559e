using Common.Model;

namespace Common.Managers {
    /// <summary>
    /// One group of game settings. It describes its default values, and ModelManager then hands it the
    /// settings to read them from.
    /// </summary>
    public abstract class ModelModule
    {
        protected internal ModelDescription settings;

        public abstract void FillModelDescription(ModelDescription descriptions);

        public abstract void OnModelDownloaded();
    }
}
