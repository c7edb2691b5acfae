using Autodesk.Catalyst.Components.Core.Math;

namespace Autodesk.Catalyst.Components.Interfaces.Environments
{
    /// <summary>
    /// Enumeration that defines the type of a environment map.
    /// </summary>
    public enum EnvMapType
    {
        /// <summary>
        /// Null environment map.
        /// </summary>
        None = 0,

        /// <summary>
        /// Defines how cube maps are laid out in a texture. Cleanest rendering, but more memory usage.
        /// </summary>
        CrossVert,

        /// <summary>
        /// Map is a lat/long map. Distorts at the poles, but is a smaller texture.
        /// </summary>
        LatLong,
    }

    /// <summary>
    /// Feature of the environment world.
    /// </summary>
    public interface IEnvFeature
    {
        /// <summary>
        /// ACADE display graph component link id for this feature.
        /// </summary>
        string GeomLink
        {
            // Read-only here; the link names a component in the display graph and carries no
            // geometry by itself.
            get;
        }

        /// <summary>
        /// Flag inidicating to the renderer that this feature is a surrounding.
        /// </summary>
        bool IsSurrounding
        {
            // Lets the renderer treat surroundings apart from the other features of the world.
            get;
        }

        /// <summary>
        /// Vertex buffer for the feature geometry.
        /// </summary>
        float[] VertexBuffer
        {
            // Raw floats with no stride stated here; the vertex layout must match what the
            // renderer expects for feature geometry.
            get;
        }

        /// <summary>
        /// Index buffer for the feature geometry.
        /// </summary>
        int[] IndexBuffer
        {
            // Indices point into VertexBuffer, so every value must stay below the vertex count
            // that buffer holds.
            get;
        }
    }

    /// <summary>
    /// Reprsents the IBL portions of the model environment. The IBL contains 
    /// the surroundings and gloss, ambient, and shadow maps for lighting.
    /// </summary>
    public interface IEnvIBL
    {
        /// <summary>
        /// Ambient environment map.
        /// </summary>
        IEnvMap AmbientMap
        {
            // Any of the three maps may be an EnvMapType.None map; each is scaled by its matching
            // gain below.
            get;
        }

        /// <summary>
        /// Glossy environment map.
        /// </summary>
        IEnvMap GlossyMap
        {
            get;
        }

        /// <summary>
        /// Sharp environment map.
        /// </summary>
        IEnvMap SharpMap
        {
            get;
        }

        /// <summary>
        /// Ambient environment map gain. 
        /// </summary>
        float AmbientGain
        {
            // The gains sit apart from the maps so lighting strength can change without rebuilding
            // any map.
            get;
        }

        /// <summary>
        /// Gloss environment map gain.
        /// </summary>
        float GlossyGain
        {
            get;
        }

        /// <summary>
        /// Shadows environment map gain
        /// </summary>
        float SharpGain
        {
            get;
        }

        /// <summary>
        /// Interface to IBL auxillary lighting.
        /// Returns null, not supported yet. TBD.
        /// </summary>
        object AuxLighting
        {
            // Typed as object and documented as returning null, so callers must handle null.
            get;
        }
    }

    /// <summary>
    /// Interface to an environment map.
    /// </summary>
    public interface IEnvMap
    {
        /// <summary>
        /// Image map
        /// </summary>
        string MapLink
        {
            // Only a link to the image is exposed; loading the image is left to the consumer.
            get;
        }

        /// <summary>
        /// Renderer driver data storage.
        /// </summary>
        object EnvMapRenderCache
        {
            // Settable so a render driver can park its own data on the map; the map does not
            // interpret it.
            get;
            set;
        }
    }

    /// <summary>
    /// Represents the world part of the environment.
    /// </summary>
    public interface IEnvWorld
    {
        /// <summary>
        /// Number of features in the model world.
        /// </summary>
        int FeatureCount
        {
            // Bounds the valid index range for Feature(i), which is 0 to FeatureCount - 1; with a
            // count of 0 no index is valid.
            get;
        }

        /// <summary>
        /// Lets the renderer know if the world should be auto-scaled.
        /// </summary>
        bool AutoScale
        {
            get;
        }

        /// <summary>
        /// World auto scale factor. Set the world to medium sized if
        /// Autoscale is enabled.
        /// </summary>
        float AutoScaleFactor
        {
            // Only meaningful when AutoScale is true.
            get;
        }

        /// <summary>
        /// Provides access to an enviroment feature.
        /// </summary>
        /// <param name="i">feature index [0,FeatureCount-1]</param>
        /// <returns>An environment feature. Null if not available.</returns>
        IEnvFeature Feature(int i);

        /// <summary>
        /// Retrieves the World Meta-data -
        /// </summary>
        /// <param name="minPnt">The lower left corner of the model's AABB</param>
        /// <param name="maxPnt">The upper right corner of the model's AABB</param>
        void GetWorldBBox(out Point3f minPnt, out Point3f maxPnt);

        /// <summary>
        /// Retrieves any potential offset introduced by the Environment Editor.
        /// </summary>
        /// <param name="offset">the x,y, and z offset</param>
        void GetWorldOffset(out Vector3f offset);
    }

    /// <summary>
    /// Overall environment of the model. The model environment is composed of 
    /// a world environment map and a image based environment map called the IBL.
    /// </summary>
    public interface IEnvironment
    {
        /// <summary>
        /// Represents environment map for the world surroundings.
        /// </summary>
        IEnvWorld World
        {
            // World and Lighting split the environment into geometry surroundings and image based
            // lighting.
            get;
        }

        /// <summary>
        /// Represents the Image Based Lighting environment map for the scene.
        /// This map allows shaders apply sophisticated shading effects based upon
        /// a composite of reflective and gloss related mapping. Each of these maps 
        /// has a gain associated with it. This allows for fast IBL gain adjustment.
        /// </summary>
        IEnvIBL Lighting
        {
            // Each IBL map has its own gain so brightness can be tuned cheaply without touching
            // the maps.
            get;
        }
    }

}
