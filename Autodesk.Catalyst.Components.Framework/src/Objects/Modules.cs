namespace Autodesk.Catalyst.Components.Framework.Objects
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Reflection;

    /// <summary>
    /// A collection of modules.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class Modules : IEnumerable<Module>
    {
        /// <summary>
        /// The list of Modules managed by the collection object.
        /// </summary>
        private List<Module> mModules;

        /// <summary>
        /// Initializes a new instance of the <see cref="Modules" /> class.
        /// </summary>
        public Modules()
        {
            this.mModules = new List<Module>();
        }

        /// <summary>
        /// Adds the specified module to the collection.
        /// </summary>
        /// <param name="module">The module.</param>
        public void Add(Module module)
        {
            this.mModules.Add(module);
        }

        /// <summary>
        /// Checks whether the collection contains a Module with the specified
        /// Assembly Name.
        /// </summary>
        /// <param name="assemblyName">The assembly name.</param>
        /// <returns>
        /// <c>true</c> if this instance contains the specified assembly name;
        /// otherwise, <c>false</c>.
        /// </returns>
        public bool Contains(AssemblyName assemblyName)
        {
            // Matching is by simple assembly name only, so two modules that differ only in version
            // or culture count as the same.
            foreach (Module module in this)
            {
                if (module.AssemblyName.Name == assemblyName.Name)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Determines whether a Module references another Module either
        /// directly or indirectly.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="child">The child.</param>
        /// <returns>
        /// <c>true</c> if the parent references the child;
        /// otherwise, <c>false</c>.
        /// </returns>
        private bool DoesParentReferenceChild(Module parent, Module child)
        {
            // The indirect-reference walk is given this collection, so only references reachable
            // through the collection's own modules are seen.
            foreach (AssemblyName referencedAssemblyName in
                parent.GetAssembliesIndirectlyReferenced(this))
            {
                if (referencedAssemblyName.Name == child.AssemblyName.Name)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Compares two Modules according to the order needed for Activation.
        /// The parent should be activated before the child.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>
        /// -1 if the left is a child of the right,
        /// -1 if the right is a parent of the left,
        /// 0 if there is no relationship and the order does not matter,
        /// 1 if the left is a parent of the right
        /// 1 if the right is a child of the left.
        /// </returns>
        private int CompareActivationOrder(Module left, Module right)
        {
            int compare = 0;
            // If each module references the other (a cycle), the second check overwrites this and
            // the result is -1.
            if (this.DoesParentReferenceChild(left, right))
            {
                compare = 1;
            }

            if (this.DoesParentReferenceChild(right, left))
            {
                compare = -1;
            }

            return compare;
        }

        /// <summary>
        /// Used to order the modules so that parent modules are loaded
        /// before child modules.
        /// </summary>
        /// <remarks>
        /// My sorting is inefficient for large collections,
        /// but there shouldn't be large collections
        /// considering these are settings we are talking about.
        /// I know I want a C# class to do the job and can't recall off the top
        /// of my head a class that excepts a non static CompareTo.
        /// </remarks>
        public void SortByActivationOrder()
        {
            // we can start at one because there is nothing
            // to move the first element beyond.
            for (int i = 1; i < this.mModules.Count; i++)
            {
                // Insertion pass: the element at i moves in front of the first earlier element it
                // must precede, so each referenced module ends up ahead of the modules that
                // reference it.
                Module toBeMoved = this.mModules[i];
                for (int j = 0; j < i; j++)
                {
                    Module compareTo = this.mModules[j];
                    // A negative result means toBeMoved is referenced by compareTo and must come
                    // first.
                    if (this.CompareActivationOrder(toBeMoved, compareTo) < 0)
                    {
                        // Removing at i before inserting at j is correct because j is less than i,
                        // so index i still points at toBeMoved.
                        this.mModules.RemoveAt(i);
                        this.mModules.Insert(j, toBeMoved);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Used to order the modules so that child modules are unloaded
        /// before parent modules.
        /// </summary>
        public void SortByDeactivationOrder()
        {
            // Unload order is the exact reverse of load order, so the activation sort must run
            // first.
            this.SortByActivationOrder();
            this.mModules.Reverse();
        }

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Collections.Generic.IEnumerator`1" /> object
        /// that can be used to
        /// iterate through the collection.
        /// </returns>
        IEnumerator<Module> IEnumerable<Module>.GetEnumerator()
        {
            return this.mModules.GetEnumerator();
        }

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Collections.IEnumerator" /> object that can be used to iterate through the
        /// collection.
        /// </returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.mModules.GetEnumerator();
        }
    }
}
