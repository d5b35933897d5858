/*
 * Keeps up to ten in-memory groups of typed values, keyed by integer ID, each tied to a file name
 * under the persistent data path. LoadConfigGroup claims a free slot, reads a header, a salt byte
 * and a DES-encrypted body, and replays the body's nodes through the Set* methods. SaveConfigGroup
 * writes the same layout back with a fresh salt. Getters match both ID and stored type and
 * otherwise return the caller's default. All state lives in the static slot array, so a group ID
 * stays valid only until UnloadConfigGroup clears its slot.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Security.Cryptography;
using System.IO;
using System.Text;

public class KWConfig {
	/// <summary>
	/// These numeric codes are written to and read from files, so existing values must not change;
	/// the integer array type is pinned at 11.
	/// </summary>
	private enum ValueType {
		VALUE_TYPE_UNKNOWN	=	0,
		VALUE_TYPE_INT,
		VALUE_TYPE_BOOL,
		VALUE_TYPE_FLOAT,
		VALUE_TYPE_BYTEN,
		VALUE_TYPE_LONG,
		VALUE_TYPE_INT_ARRAY = 11
	};
	
	private const int maxConfigFileNameLength	=	64;
	
	/// <summary>
	/// One stored value: nType selects which value field is live, and nLength is the byte size
	/// written after the type code.
	/// </summary>
	private class ConfigNode {
		public int 			nID;
		public int			nType;
		public int			nLength;
		public int			nValue;
		public long 		lValue;
		public float 		fValue;
		public byte[]		szValue;
		public int[]        naValue;      //保存整数数组
		
		
		public ConfigNode() {}
	}
	
	/// <summary>
	/// A loaded file's node list; szFileName is both the lookup key for reusing a slot and the save
	/// target.
	/// </summary>
	private class ConfigGroup {
		public bool	bLoaded;
		public string szFileName;
		public ArrayList nodes;
		
		public ConfigGroup() { 
			bLoaded 	=	false;
			szFileName	=	null;
			nodes		=	null;
		}
	}
	
	private const int maxConfigGroups	=	10;
	
	/// <summary>
	/// Slot table indexed by group ID, where a null entry means the slot is free.
	/// </summary>
	private static ConfigGroup[] configGroupList		=	new ConfigGroup[maxConfigGroups];	
	
	/// <summary>
	/// Linear search by ID that returns null when no node matches.
	/// </summary>
	private static ConfigNode GetNode(int nGroupID, int nNodeID) {
		ArrayList massList	=	configGroupList[nGroupID].nodes;
		
		foreach ( ConfigNode node in massList ) {
			if ( node.nID == nNodeID ) {
				return node;
			}                         
		}
		
		return	null;
	}
	
	private static ConfigNode AddNode(int nGroupID, int nNodeID) {
		ArrayList	massList	=	configGroupList[nGroupID].nodes;
		
		ConfigNode	node		=	new	ConfigNode();
		
		massList.Add(node);
		
		return	node;
	}
	
	public static bool ConfigFileExist(string szConfigFileName) {
		string	configFilePath	=	Application.persistentDataPath + "/" + szConfigFileName;
		return File.Exists(configFilePath);
	}
	
	/// <summary>
	/// Returns a group ID from 0 to 9, or -1 when the name is null, longer than 64 characters, or
	/// every slot is taken. The slot is claimed before the file is read, so a missing, mismatched
	/// or undecryptable file still yields a valid empty group.
	/// </summary>
	public static int LoadConfigGroup(string szConfigFileName) {		
		if (szConfigFileName == null || szConfigFileName.Length > maxConfigFileNameLength) {
			return -1;
		}
		
		//检查是否已缺少此组，如果已经存在则直接返回
		for (int nGroupID = 0; nGroupID < maxConfigGroups; nGroupID++) {
			// A name that is already loaded reuses its slot without rereading the file, so
			// in-memory edits survive a repeated load.
			if ( configGroupList[nGroupID] != null && configGroupList[nGroupID].szFileName.Equals(szConfigFileName) ) {
				return nGroupID;
			}
		}
		
		for (int nGroupID = 0; nGroupID < maxConfigGroups; nGroupID++) {
			if ( configGroupList[nGroupID] != null ) {
				continue;
			}
			
			// 在此分组上创建配置表
			configGroupList[nGroupID]			=	new ConfigGroup();
			configGroupList[nGroupID].nodes		=	new ArrayList();
			configGroupList[nGroupID].bLoaded	=	true;
			configGroupList[nGroupID].szFileName	= szConfigFileName;
			
			// 从磁盘读取文件
			string	filePath	=	Application.persistentDataPath + "/" + szConfigFileName;

			if (!File.Exists(filePath)) {
				return nGroupID;	//如果文件不存在也返回这个ID，作为空的配置文件
			}
			
			//file header
			//head magic
			//salt
			
			int version = 0;  //default version
			
			FileStream fs;
			BinaryReader reader;
			// Only FileNotFoundException is handled here; in that case the group keeps its slot
			// and stays empty.
			try {
				fs = File.Open(filePath, FileMode.Open);
				reader = new BinaryReader( fs );
			}
			catch ( FileNotFoundException err ) {
				Debug.Log("Exception when open file: " + err.Message);
				return nGroupID;
			}
			
			try {
				//读取文件头
				string head = reader.ReadString();
				// The header was written with BinaryWriter.Write(string), so it carries a length
				// prefix and must be read back with ReadString.
				if(head.Equals(KWConfig.configHeadMagic)) {
					version = reader.ReadByte();   //读版本	
				}
				else {
					reader.Close();
					return nGroupID;
				}
				
				// Files of any other version are ignored and the group stays empty, so changing
				// the version discards old data on load.
				if(version != KWConfig.curConfigVersion) {
					reader.Close();
					return nGroupID;
				}
			
				//真正的数据部分
				byte salt = reader.ReadByte();
				
				// Everything after the header and salt byte is ciphertext; for example, a 100-byte
				// file whose salt ends at position 12 leaves 88 bytes.
				int dataBodyLength = (int)(fs.Length - fs.Position);
				byte[] encryptData = new byte[dataBodyLength];
				reader.Read(encryptData, 0, dataBodyLength);
				
				//注入加盐结果
				byte[] byteEncyptData = System.Text.Encoding.ASCII.GetBytes(KWConfig.encryptkey_V1);
				// The salt overwrites the eighth key byte, matching SaveConfigGroup; DES needs
				// exactly 8 key bytes, so the key constant must stay 8 ASCII characters.
				byteEncyptData[7] = salt;    //用盐注入key
				
				MemoryStream md5Data = KWConfig.DESDecrypt(encryptData, byteEncyptData);
				if ( md5Data == null ) {
					reader.Close();
					return	nGroupID;
				}
				// DESDecrypt returns the stream positioned at its end, so it is rewound before
				// parsing.
				md5Data.Seek(0, SeekOrigin.Begin);
				BinaryReader md5Reader = new BinaryReader(md5Data);
				// The leading string is the device identifier written by SaveConfigGroup; it is
				// read only to move past it.
				string md5str;
				
				//get md5
				md5str = md5Reader.ReadString();
				
				int id, type, length;
				// Nodes are read until the stream runs out, and the resulting EndOfStreamException
				// is the normal exit, caught below.
				while(true) {
					//load node
					id = md5Reader.ReadInt32();
					type = md5Reader.ReadInt32();
					length = md5Reader.ReadInt32();
					
					// Values go through the public setters, so a repeated ID in the file
					// overwrites the earlier node.
					switch ( (KWConfig.ValueType)type ) {
					case KWConfig.ValueType.VALUE_TYPE_BYTEN :
						byte[] szValue = md5Reader.ReadBytes(length);
						KWConfig.SetByteN(nGroupID, id, szValue);
						break;
					case KWConfig.ValueType.VALUE_TYPE_INT :
						int intValue = md5Reader.ReadInt32();
						KWConfig.SetInteger(nGroupID, id, intValue);
						break;
					case KWConfig.ValueType.VALUE_TYPE_LONG :
						long longValue = md5Reader.ReadInt64();
						KWConfig.SetInt64(nGroupID, id, longValue);
						break;
					case KWConfig.ValueType.VALUE_TYPE_BOOL :
						// Bools are stored as a 4-byte int, and any nonzero value reads as true.
						bool boolValue = md5Reader.ReadInt32() == 0 ? false : true;
						KWConfig.SetBoolean(nGroupID, id, boolValue);
						break;
					case KWConfig.ValueType.VALUE_TYPE_FLOAT:
						// Floats are stored as 8-byte doubles, matching nLength 8.
						float floatValue = (float)md5Reader.ReadDouble();
						KWConfig.SetFloat(nGroupID, id, floatValue);
						break;
					case KWConfig.ValueType.VALUE_TYPE_INT_ARRAY:
						int arrayCount = md5Reader.ReadInt32();
						// An empty or negative count stores nothing, so GetIntArray later returns
						// its zero-filled default.
						if(arrayCount <= 0) {
							break;
						}
						
						int[] loadArray = new int[arrayCount];
						for(int i = 0; i < arrayCount; i++) {
							loadArray[i] = md5Reader.ReadInt32();
						}
						
						KWConfig.SetIntArray(nGroupID, id, loadArray, arrayCount);
						break;
					default:
						break;
					}
				}
			}
			catch(EndOfStreamException eose) {
				// Reached at the end of every fully parsed body.
				Debug.Log("Exception when read file: " + eose.Message);
			}
			
			reader.Close();
			
			return nGroupID;
		}
		
		return -1;
	}
	
	/// <summary>
	/// Serialises the group's nodes, encrypts them with a newly salted key and rewrites the file;
	/// out-of-range or free slots are ignored. If encryption fails, nothing is written and the
	/// previous file stays as it was.
	/// </summary>
	public static void SaveConfigGroup(int nGroupID) {
		if ( nGroupID < 0 || nGroupID >= maxConfigGroups ) {
			return;
		}
		
		if ( configGroupList[nGroupID] == null || configGroupList[nGroupID].nodes == null ) {
			return;
		}
		
		//生成MD5部分的数据
		MemoryStream	md5Memory	=	new MemoryStream();
		// The device identifier written first is skipped on load.
		BinaryWriter	md5Writer	=	new BinaryWriter(md5Memory);
		//生成md5头	
		md5Writer.Write(SystemInfo.deviceUniqueIdentifier);
		
		foreach ( ConfigNode node in configGroupList[nGroupID].nodes ) {
			md5Writer.Write(node.nID);
			md5Writer.Write(node.nType);
			md5Writer.Write(node.nLength);
			
			// Each case writes exactly what the matching load case reads, so a new type must be
			// added to both switches with the same layout.
			switch ( (ValueType)node.nType ) {
			case ValueType.VALUE_TYPE_BYTEN :
				md5Writer.Write( node.szValue );
				break;
			case ValueType.VALUE_TYPE_INT :
			case ValueType.VALUE_TYPE_BOOL:
				md5Writer.Write( node.nValue );
				break;
			case ValueType.VALUE_TYPE_LONG:
				md5Writer.Write( node.lValue );
				break;
			case ValueType.VALUE_TYPE_FLOAT :
				md5Writer.Write( (double)node.fValue );
				break;
			case ValueType.VALUE_TYPE_INT_ARRAY:
				// The count is written first, then the elements, so nLength of 4 + 4 * count
				// covers both.
				md5Writer.Write( node.naValue.Length );
				for(int i = 0; i < node.naValue.Length; i++) {
					md5Writer.Write( node.naValue[i] );
				}
				break;
			default:
				break;
			}
		}
		
		// Closing flushes the writer; MemoryStream.ToArray in DESEncrypt still works on a closed
		// stream.
		md5Writer.Close();
		
		//产生混淆数据
		byte salt = (byte)UnityEngine.Random.Range(0,256);   //产生盐
		
		// The int overload of Random.Range excludes its upper bound, so the salt is 0 to 255; it
		// replaces the eighth key byte, as LoadConfigGroup expects.
		byte[] encryptKey = System.Text.Encoding.ASCII.GetBytes(encryptkey_V1);
		encryptKey[7] = salt;
		byte[] outputMD5 = DESEncrypt(md5Memory, encryptKey);
		
		if(outputMD5 == null) {
			return;
		}
		
		//添加文件头
		string szFile = Application.persistentDataPath + "/" + configGroupList[nGroupID].szFileName;
		// FileMode.Create truncates any existing file before the new contents are written.
		BinaryWriter fileWriter = new BinaryWriter(File.Open(szFile, FileMode.Create));
		if(fileWriter == null) {
			return;
		}
		
		// This order must match the reads in LoadConfigGroup: length-prefixed magic string,
		// version byte, salt byte, then ciphertext.
		fileWriter.Write(configHeadMagic);         //写文件头标识
		fileWriter.Write(curConfigVersion);        //写文件版本
		fileWriter.Write(salt);                    //写文件加密盐值

		//写MD5数据
		fileWriter.Write(outputMD5);
		
		fileWriter.Close();
	}
	
	/// <summary>
	/// Frees the slot without saving, so unsaved changes are lost and the ID may be handed to a
	/// later load.
	/// </summary>
	public static void UnloadConfigGroup(int nGroupID) {
		if ( nGroupID < 0 || nGroupID >= maxConfigGroups ) {
			return;
		}
		
		if ( configGroupList[nGroupID] == null ) {
			return;
		}
		
		configGroupList[nGroupID].bLoaded		=	false;
		configGroupList[nGroupID].szFileName	=	null;
		configGroupList[nGroupID].nodes			=	null;

		configGroupList[nGroupID]				=	null;
	}

	/// <summary>
	/// Each setter updates in place the first node with the same ID, whatever its previous type, or
	/// appends a new node; an unknown group ID is ignored.
	/// </summary>
	public static void SetBoolean(int nGroupID, int nID, bool bValue) {
		if ( nGroupID < 0 || nGroupID >= maxConfigGroups ) {
			return;
		}
		
		ConfigGroup pGroup	=	configGroupList[nGroupID];
		
		if ( pGroup == null ) {
			return;
		}
		
		foreach ( ConfigNode node in pGroup.nodes ) {
			if ( node.nID == nID ) {
				node.nType		=	(int)ValueType.VALUE_TYPE_BOOL;
				node.nLength	=	4;
				node.nValue		=	bValue ? 1 : 0;
				return;
			}
		}
		
		ConfigNode newNode	=	new ConfigNode();
		newNode.nID			=	nID;
		newNode.nType		=	(int)ValueType.VALUE_TYPE_BOOL;
		newNode.nLength		=	4;
		newNode.nValue		=	bValue ? 1 : 0;
		pGroup.nodes.Add(newNode);
	}

	/// <summary>
	/// Getters require both ID and type to match; for example, after SetInteger(g, 5, 1),
	/// GetBoolean(g, 5, false) returns false because node 5 is typed as an int.
	/// </summary>
	public static bool GetBoolean(int nGroupID, int nID, bool bDefaultValue) {
		if ( nGroupID < 0 || nGroupID >= maxConfigGroups ) {
			return bDefaultValue;
		}
		
		ConfigGroup pGroup	=	configGroupList[nGroupID];
		
		if ( pGroup == null ) {
			return	bDefaultValue;
		}
		
		foreach ( ConfigNode node in pGroup.nodes ) {
			if ( node.nID == nID && node.nType == (int)ValueType.VALUE_TYPE_BOOL ) {
				return !(node.nValue == 0) ? true : false;
			}
		}

		return	bDefaultValue;
	}
	
	public static void SetInteger(int nGroupID, int nID, int nValue) {
		if ( nGroupID < 0 || nGroupID >= maxConfigGroups ) {
			return;
		}
		
		ConfigGroup pGroup	=	configGroupList[nGroupID];
		
		if ( pGroup == null ) {
			return;
		}
		
		foreach ( ConfigNode node in pGroup.nodes ) {
			if ( node.nID == nID ) {
				node.nType	=	(int)ValueType.VALUE_TYPE_INT;
				node.nLength	=	4;
				node.nValue		=	nValue;
				return;
			}
		}
		
		ConfigNode newNode	=	new ConfigNode();
		newNode.nID			=	nID;
		newNode.nType		=	(int)ValueType.VALUE_TYPE_INT;
		newNode.nLength		=	4;
		newNode.nValue		=	nValue;
		pGroup.nodes.Add(newNode);
	}

	public static int GetInteger(int nGroupID, int nID, int nDefaultValue) {
		if ( nGroupID < 0 || nGroupID >= maxConfigGroups ) {
			return nDefaultValue;
		}
		
		ConfigGroup pGroup	=	configGroupList[nGroupID];
		
		if ( pGroup == null ) {
			return	nDefaultValue;
		}
		
		foreach ( ConfigNode node in pGroup.nodes ) {
			if ( node.nID == nID && node.nType == (int)ValueType.VALUE_TYPE_INT ) {
				return node.nValue;
			}
		}
		
		return	nDefaultValue;
	}

	public static void SetInt64(int nGroupID, int nID, long lValue) {
		if ( nGroupID < 0 || nGroupID >= maxConfigGroups ) {
			return;
		}
		
		ConfigGroup pGroup	=	configGroupList[nGroupID];
		
		if ( pGroup == null ) {
			return;
		}
		
		foreach ( ConfigNode node in pGroup.nodes ) {
			if ( node.nID == nID ) {
				node.nType	=	(int)ValueType.VALUE_TYPE_LONG;
				node.nLength =	8;
				node.lValue		=	lValue;
				return;
			}
		}
		
		ConfigNode newNode	=	new ConfigNode();
		newNode.nID			=	nID;
		newNode.nType		=	(int)ValueType.VALUE_TYPE_LONG;
		newNode.nLength		=	8;
		newNode.lValue		=	lValue;
		pGroup.nodes.Add(newNode);
	}

	public static long GetInt64(int nGroupID, int nID, long lDefaultValue) {
		if ( nGroupID < 0 || nGroupID >= maxConfigGroups ) {
			return lDefaultValue;
		}

		ConfigGroup pGroup	=	configGroupList[nGroupID];

		if ( pGroup == null ) {
			return	lDefaultValue;
		}
		
		foreach ( ConfigNode node in pGroup.nodes ) {
			if ( node.nID == nID && node.nType == (int)ValueType.VALUE_TYPE_LONG ) {
				return node.lValue;
			}
		}

		return	lDefaultValue;
	}
	


	/// <summary>
	/// Floats are kept as float in memory but saved as doubles, hence nLength 8.
	/// </summary>
	public static void SetFloat(int nGroupID, int nID, float fValue) {
		if ( nGroupID < 0 || nGroupID >= maxConfigGroups ) {
			return;
		}

		ConfigGroup pGroup	=	configGroupList[nGroupID];

		if ( pGroup == null ) {
			return;
		}

		foreach ( ConfigNode node in pGroup.nodes ) {
			if ( node.nID == nID ) {
				node.nType	=	(int)ValueType.VALUE_TYPE_FLOAT;
				node.nLength =	8;
				node.fValue		=	fValue;
				return;
			}
		}

		ConfigNode newNode	=	new ConfigNode();
		newNode.nID			=	nID;
		newNode.nType		=	(int)ValueType.VALUE_TYPE_FLOAT;
		newNode.nLength		=	8;
		newNode.fValue		=	fValue;
		pGroup.nodes.Add(newNode);
	}

	public static float GetFloat(int nGroupID, int nID, float fDefaultValue) {
		if ( nGroupID < 0 || nGroupID >= maxConfigGroups ) {
			return fDefaultValue;
		}

		ConfigGroup pGroup	=	configGroupList[nGroupID];

		if ( pGroup == null ) {
			return	fDefaultValue;
		}

		foreach ( ConfigNode node in pGroup.nodes ) {
			if ( node.nID == nID && node.nType == (int)ValueType.VALUE_TYPE_FLOAT ) {
				return node.fValue;
			}
		}

		return	fDefaultValue;
	}
	
	
	/// <summary>
	/// The array is kept by reference, so later changes by the caller alter the saved value; a null
	/// array throws on Length.
	/// </summary>
	public static void SetByteN(int nGroupID, int nID, byte[] szValue) {
		if ( nGroupID < 0 || nGroupID >= maxConfigGroups ) {
			return;
		}

		ConfigGroup pGroup	=	configGroupList[nGroupID];

		if ( pGroup == null ) {
			return;
		}

		foreach ( ConfigNode node in pGroup.nodes ) {
			if ( node.nID == nID ) {
				node.nType	=	(int)ValueType.VALUE_TYPE_BYTEN;
				node.nLength =	szValue.Length;
				node.szValue		=	szValue;
				return;
			}
		}

		ConfigNode newNode	=	new ConfigNode();
		newNode.nID			=	nID;
		newNode.nType		=	(int)ValueType.VALUE_TYPE_BYTEN;
		newNode.nLength		=	szValue.Length;
		newNode.szValue		=	szValue;
		pGroup.nodes.Add(newNode);
	}

	/// <summary>
	/// Returns the stored array itself, or null when the group or a byte-typed node with this ID is
	/// missing.
	/// </summary>
	public static  byte[] GetByteN(int nGroupID, int nID) {
		if ( nGroupID < 0 || nGroupID >= maxConfigGroups ) {
			return null;
		}

		ConfigGroup pGroup	=	configGroupList[nGroupID];

		if ( pGroup == null ) {
			return	null;
		}

		foreach ( ConfigNode node in pGroup.nodes ) {
			if ( node.nID == nID && node.nType == (int)ValueType.VALUE_TYPE_BYTEN ) {
				return node.szValue;
			}
		}

		return	null;
	}
	
	/// <summary>
	/// Copies the first count elements of value, so value must hold at least count items; any extra
	/// items are dropped.
	/// </summary>
	public static void SetIntArray(int nGroupID, int nID, int[] value, int count) {
		if ( nGroupID < 0 || nGroupID >= maxConfigGroups ) {
			return;
		}

		ConfigGroup pGroup	=	configGroupList[nGroupID];

		if ( pGroup == null ) {
			return;
		}
		
		//搜索是否已有该项的配置
		ConfigNode aNode = null;
		for(int i = 0; i < configGroupList[nGroupID].nodes.Count; i++) {
			if(((ConfigNode)configGroupList[nGroupID].nodes[i]).nID == nID) {
				aNode = (ConfigNode)configGroupList[nGroupID].nodes[i];
				break;
			}
		}

		//若没有，创建一个新的
		if(aNode == null) {
			aNode = new ConfigNode();
			aNode.nID = nID;
			configGroupList[nGroupID].nodes.Add(aNode);
		}
		
		//数据赋值
		aNode.nType	=	(int)ValueType.VALUE_TYPE_INT_ARRAY;
		// For example, count 3 gives 4 + 12 = 16 bytes: the count field plus three ints.
		aNode.nLength =	4 + 4 * count;		//sizeof(int)+4byte*count
		aNode.naValue = new int[count];		
		for(int i = 0; i < count; i++) {
			aNode.naValue[i] = value[i];
		}
	}
	
	/// <summary>
	/// Always returns a new array of exactly count elements, with stored values at the front and
	/// zeros after; for example, count 5 with three stored values yields those three, then two
	/// zeros.
	/// </summary>
	public static  int[] GetIntArray(int nGroupID, int nID, int count) {
		int[] defaultV = new int[count];	//zero-initial array
		
		if ( nGroupID < 0 || nGroupID >= maxConfigGroups ) {
			return defaultV;
		}

		ConfigGroup pGroup	=	configGroupList[nGroupID];

		if ( pGroup == null ) {
			return	defaultV;
		}
		
		foreach ( ConfigNode node in pGroup.nodes ) {
			//从配置中找到对应的项
			if ( node.nID == nID && node.nType == (int)ValueType.VALUE_TYPE_INT_ARRAY ) {
				// The copy length is capped by both sizes, so a longer stored array is truncated.
				for(int i = 0, m = Mathf.Min(count, node.naValue.Length); i < m; i++) {
					defaultV[i] = node.naValue[i];
				}
				return defaultV;
			}
		}
		
		return	defaultV;
	}


	
	//固定的密钥，DES密钥必须是64bits(8bytes)
	
	private const string encryptkey_V1	=	"CHANGEME";    //正式版密钥，使用V1版本的密钥
	
	private const string configHeadMagic      =  "KWConfiV";    //配置文件头的标识
	/// <summary>
	/// Written as a single byte and compared on load; files with any other value load as empty.
	/// </summary>
	private const byte   curConfigVersion       =  1;           //目前支持的配置文件的版本
	
	/// <summary>
	/// Encrypts the whole stream contents with DES, using the key as both key and IV, and returns
	/// the ciphertext or null after logging any failure.
	/// </summary>
	public static byte[] DESEncrypt(MemoryStream input, byte[] key)
    {		        
		byte[] outData = null;

		try {
        	DESCryptoServiceProvider des = new DESCryptoServiceProvider();         
 
        	byte[] inputByteArray = input.ToArray();
			MemoryStream memorySteam = new MemoryStream();
 
        	CryptoStream cryptoStream = new CryptoStream(memorySteam, des.CreateEncryptor(key, key), CryptoStreamMode.Write);
        	cryptoStream.Write(inputByteArray, 0, inputByteArray.Length);
        	// FlushFinalBlock pads and emits the last block; without it the output would be cut
        	// short.
        	cryptoStream.FlushFinalBlock();

			outData = memorySteam.ToArray();
		}
		catch (Exception e) {
			Debug.Log("Failed to encrypt config file: " + e.Message);
			return	null;
		}
		
		return outData;
    }
 
 	/// <summary>
 	/// Decrypts into a new MemoryStream, using the key as both key and IV; a wrong key or damaged
 	/// data usually makes padding removal throw, which is logged and returns null.
 	/// </summary>
 	public static MemoryStream DESDecrypt(byte[] input, byte[] key)
    {        
 		MemoryStream memorySteam = null;

		try {
			DESCryptoServiceProvider des = new DESCryptoServiceProvider();
        	memorySteam = new MemoryStream();
        	CryptoStream cryptoStream = new CryptoStream(memorySteam, des.CreateDecryptor(key, key), CryptoStreamMode.Write);

        	cryptoStream.Write(input, 0, input.Length);
        	cryptoStream.FlushFinalBlock();
		}
		catch (Exception e) {
			Debug.Log("Failed to decrypt config file: " + e.Message);
			return	null;
		}
		
		// The position is at the end after writing, so callers must seek to the start.
		return	memorySteam;
    }

}
