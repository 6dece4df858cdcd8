using System.IO;

/// <summary>
/// A packet for NetworkManager.send: the caller writes its fields through writer.
/// </summary>
public class BasePackage{

	/// <summary>
	/// Writes the packet's fields into its memory buffer.
	/// </summary>
	public BinaryWriter writer = new BinaryWriter(new MemoryStream());

	/// <summary>
	/// Returns the bytes written so far.
	/// </summary>
	public byte[] getBytes(){
		writer.Flush();
		return ((MemoryStream) writer.BaseStream).ToArray();
	}

}
