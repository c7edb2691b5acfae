using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Interfaces.Environments;

namespace Autodesk.Catalyst.Components.Environments
{
    /// <summary>
    /// How the floor of an environment is placed: fitted to the model, or left where it is.
    /// </summary>
    public enum EnvironmentFitType
    {
        None,
        Fit
    }

    /// <summary>
    /// A surrounding a model is shown in: its background image and the world and lighting the
    /// renderer takes from it, known by its identifier.
    /// </summary>
    public class Environment : IEnvironment
    {
        public Environment(string id)
        {
            Id = id;
        }

        public string Id { get; private set; }

        public Image BackgroundImage { get; set; }

        public EnvironmentFitType FitType { get; set; }

        public IEnvWorld World { get; set; }

        public IEnvIBL Lighting { get; set; }
    }

    /// <summary>
    /// The environments of the application, by identifier, and the one in use.
    /// </summary>
    public class Environments
    {
        private static readonly Environments sInstance = new Environments();
        private readonly Dictionary<string, Environment> mEnvironments = new Dictionary<string, Environment>();

        public static Environments Instance
        {
            get { return sInstance; }
        }

        public Environment ActiveEnvironment { get; set; }

        public void Add(Environment environment)
        {
            mEnvironments[environment.Id] = environment;
        }

        /// <summary>
        /// The environment of the identifier, or null when there is none.
        /// </summary>
        public Environment GetById(string id)
        {
            Environment environment;
            mEnvironments.TryGetValue(id ?? string.Empty, out environment);
            return environment;
        }
    }
}
