/*
 * Fixed Guid keys for the summary-information and user-defined property sets.
 */
using System;

namespace Autodesk.Catalyst.Components.Interfaces.Names
{
    public class PropertySets
    {
        public static Guid SummaryInformation = new Guid("35EDFE49-20EB-406a-A6D7-C5A624332ED2");
        public static Guid UserDefinedProperties = new Guid("CCB6639F-C3DC-49af-8F82-6C16D2010821");
    }
}
