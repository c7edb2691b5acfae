/*
 * Tests the sidecar file FileMetaData keeps next to a given path. A placement matrix is saved as
 * sixteen lines and loaded back, an optional seventeenth line makes the loaded matrix the inverse,
 * and an absent or short file yields false. Each test gets its own path, and Dispose deletes the
 * sidecar after every test.
 */
using System;
using System.IO;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Xunit;

namespace Tests.Core
{
    public class FileMetaDataTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits without hyphens. The .obj file itself is never
        /// written; only its sidecar is.
        /// </summary>
        private readonly string mFile = Path.Combine(Path.GetTempPath(), "meta-" + Guid.NewGuid().ToString("N") + ".obj");

        public void Dispose()
        {
            File.Delete(mFile + ".meta");
        }

        private static Matrix3d Placement()
        {
            Matrix3d m = new Matrix3d();
            // A quarter turn about a Z-parallel axis through (1,2,3), plus a translation, makes a
            // matrix that differs from its inverse.
            m.setRotation(new Point3d(1, 2, 3), new Vector3d(0, 0, 1), System.Math.PI / 2);
            m.setTranslation(new Vector3d(10, 20, 30));
            return m;
        }

        [Fact]
        public void SavesSixteenLinesAndLoadsThemBack()
        {
            Matrix3d saved = Placement();
            FileMetaData.SaveTransformation(mFile, saved);
            Assert.Equal(16, File.ReadAllLines(mFile + ".meta").Length);

            Matrix3d loaded = new Matrix3d();
            Assert.True(FileMetaData.LoadTransformation(mFile, ref loaded));
            Assert.True(loaded.isEqual(saved));
        }

        [Theory]
        [InlineData("1", true)]
        [InlineData("yes", true)]
        [InlineData("Yes", false)]
        [InlineData("0", false)]
        public void SeventeenthLineInvertsOnlyForOneOrYes(string line, bool inverted)
        {
            Matrix3d saved = Placement();
            FileMetaData.SaveTransformation(mFile, saved);
            // Appended after the sixteen saved lines. The comparison is case-sensitive: "Yes" does
            // not invert.
            File.AppendAllText(mFile + ".meta", line + Environment.NewLine);

            Matrix3d loaded = new Matrix3d();
            Assert.True(FileMetaData.LoadTransformation(mFile, ref loaded));
            Assert.Equal(inverted, (loaded * saved).isIdentity());
            Assert.Equal(!inverted, loaded.isEqual(saved));
        }

        [Fact]
        public void ShortOrMissingFileGivesFalseAndLeavesMatrix()
        {
            Matrix3d m = Matrix3d.Identity;
            Assert.False(FileMetaData.LoadTransformation(mFile, ref m));
            // Three lines are too few. After both failed loads the matrix must still be the
            // identity it started as.
            File.WriteAllLines(mFile + ".meta", new[] { "1", "0", "0" });
            Assert.False(FileMetaData.LoadTransformation(mFile, ref m));
            Assert.True(m.isIdentity());
        }
    }
}
