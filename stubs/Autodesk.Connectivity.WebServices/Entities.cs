// Stand-in for the vault web services library (Autodesk.Connectivity.WebServices): the entities
// and enums that the vault toolkits read, in the 2012 form and the 2013 form (contents as a ByteArray).
using System;

namespace Autodesk.Connectivity.WebServices
{
	public class Folder
	{
		public long Id { get; set; }
		public long ParId { get; set; }
		public string FullName { get; set; }
		public string Name { get; set; }
	}

	public class File
	{
		public long MasterId { get; set; }
		public long Id { get; set; }
		public string Name { get; set; }
		public bool CheckedOut { get; set; }
		public string Comm { get; set; }
		public int Cksum { get; set; }
		public int VerNum { get; set; }
		public string CkOutMach { get; set; }
		public string CreateUserName { get; set; }
		public DateTime ModDate { get; set; }
	}

	public class FilePath
	{
		public File File { get; set; }
		public string Path { get; set; }
	}

	public class FilePathArray
	{
		public FilePath[] FilePaths { get; set; }
	}

	public class FileAssoc
	{
		public File CldFile { get; set; }
		public AssociationType Typ { get; set; }
	}

	public class FileAssocArray
	{
		public FileAssoc[] FileAssocs { get; set; }
	}

	public class FileAssocParam
	{
		public long CldFileId { get; set; }
		public string ExpectedVaultPath { get; set; }
		public string RefId { get; set; }
		public string Source { get; set; }
		public AssociationType Typ { get; set; }
	}

	public class BOM
	{
	}

	public class ByteArray
	{
		public byte[] Bytes { get; set; }

		// The 2012 form hands the contents on as plain bytes.
		public static implicit operator byte[](ByteArray array)
		{
			return array == null ? null : array.Bytes;
		}
	}

	public enum DownloadOptions { NoDownload, DownloadFile }

	public class KnowledgeVault
	{
		public string Name { get; set; }
	}

	public class Permis
	{
		public long Id { get; set; }
		public string Descr { get; set; }
	}

	public enum AssociationType { None, Dependency, Attachment }

	public enum FileAssociationTypeEnum { None, Dependency, Attachment, All }

	public enum FileClassification { None }

	public enum CheckoutFileOptions { Master, None }

	public static class SecuritySvc
	{
		public class SecurityHeader
		{
			public Guid Ticket { get; set; }
			public long UserId { get; set; }
		}
	}

	public static class WinAuthSvc
	{
		public class SecurityHeader
		{
			public Guid Ticket { get; set; }
			public long UserId { get; set; }
		}
	}

	public static class DocumentSvc
	{
		public class SecurityHeader
		{
			public Guid Ticket { get; set; }
			public long UserId { get; set; }
		}
	}

	public static class AdminSvc
	{
		public class SecurityHeader
		{
			public Guid Ticket { get; set; }
			public long UserId { get; set; }
		}
	}
}
