using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Interfaces.Framework
{
    /// <summary>
    /// An object driven by a recipe.
    /// </summary>
    public interface IRecipeDriven
    {
        /// <summary>
        /// The recipe.
        /// </summary>
        IRecipe Recipe
        {
            // RecipeType names the registered type used to interpret the recipe.
            get;
        }

        /// <summary>
        /// The registered type of the recipe.
        /// </summary>
        RegisteredType RecipeType
        {
            get;
        }
    }
}
