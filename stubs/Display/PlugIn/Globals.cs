// Stand-in for the renderer's plug-in: its identifiers.

using System;

namespace Autodesk.Catalyst.Components.Display.PlugIn
{
    public static class Globals
    {
        public static readonly string UniqueIdentifier = "Autodesk.Catalyst.Components.Display";

        public static class RegisteredTypeFactories
        {
            public static readonly Guid Default = new Guid("ca19fccb-03ca-4af1-affd-8afdf502c872");
        }

        public static class RegisteredTypes
        {
            public const string Scene = "72378152-f339-4a56-b79d-f767b3b4eac1";
            public const string View = "83850e96-d0c2-46c6-b553-ed5abac064cc";
            public const string Text = "97beb0b5-5e1a-464b-8c70-ed820034d5f0";
            public const string Texture = "adb30fdf-9ff2-444d-a59a-560c30f2b588";
            public const string SolidBackground = "c5bb8955-dcd0-4b28-925f-d6afe311ac67";
            public const string GradientBackground = "4396c376-c741-4e22-9eab-6e70f53b0362";
            public const string EnvironmentBackground = "b8e90e98-2b69-4a4f-8ddb-2253e6925c9c";
            public const string StdMaterial = "7ba2b58f-3a23-407d-a4e1-7e0eff8655fb";
            public const string StdProteinMaterial = "c394af20-25a9-471c-9edf-557e9d9767d4";
            public const string LineAppearance = "bb29e752-5676-4d5f-9d78-12cab637a2e2";
            public const string DisplayNodeGraphicsCache = "93eea906-a2e7-4733-bbce-3faada37f04a";
        }
    }
}
