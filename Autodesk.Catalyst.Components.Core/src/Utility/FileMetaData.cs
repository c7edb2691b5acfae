/*
 * Stores a matrix next to a file as a text file named filename plus ".meta", and reads it back.
 * SaveTransformation writes the 16 values from getRowMajor one per line. LoadTransformation parses
 * 16 lines in that order into setRowMajor, so both methods must keep that layout.
 */
using System;

namespace Autodesk.Catalyst.Components.Core.Utility
{
    public class FileMetaData
    {
        public static void SaveTransformation(string filename,Math.Matrix3d transformation)
        {
            double[] m = transformation.getRowMajor();

            System.IO.TextWriter tw = new System.IO.StreamWriter(filename+".meta");
            
            tw.WriteLine(m[0]);
            tw.WriteLine(m[1]);
            tw.WriteLine(m[2]);
            tw.WriteLine(m[3]);

            tw.WriteLine(m[4]);
            tw.WriteLine(m[5]);
            tw.WriteLine(m[6]);
            tw.WriteLine(m[7]);
            
            tw.WriteLine(m[8]);
            tw.WriteLine(m[9]);
            tw.WriteLine(m[10]);
            tw.WriteLine(m[11]);

            tw.WriteLine(m[12]);
            tw.WriteLine(m[13]);
            tw.WriteLine(m[14]);
            tw.WriteLine(m[15]);
            
            tw.Close();
        }

        public static bool LoadTransformation(string filename,ref Math.Matrix3d transformation)
        {
            // Stays false unless every step succeeds; any exception, such as a missing file or an
            // unparsable line, lands in the empty catch.
            bool ans=false;
            try
            {
                System.IO.TextReader tr = System.IO.File.OpenText(filename+".meta");

            	double[] m=new double[16];
            	for(int i=0;i<16;i++){
            		m[i]=double.Parse(tr.ReadLine());
            	}
            	
            	transformation.setRowMajor(m);
            	
            	// An optional 17th line reading exactly "1" or "yes" inverts the loaded matrix; if
            	// the line is missing, the matrix stays as read.
            	string  inverse=tr.ReadLine();
            	if(inverse!=null){
	            	bool doInverse=inverse.CompareTo("1")==0 || 0==inverse.CompareTo("yes");
	            	if(doInverse){
	            		transformation.invert();
	            	}
            	}
            	tr.Close();
            	ans=true;
            }
            catch(Exception)
            {
            }
            return ans;
        }

    }
}
