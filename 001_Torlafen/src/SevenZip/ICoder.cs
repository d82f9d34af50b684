using System;
using System.IO;

namespace SevenZip {
	/// <summary>
	/// Represents codecs interface for progress indication.
	/// </summary>
	public interface ICodeProgress {
		/// <summary>
		/// Callback progress function
		/// </summary>
		/// <param name="inSize">Processed input bytes</param>
		/// <param name="outSize">Processed output bytes</param>
		void SetProgress(Int64 inSize, Int64 outSize);
	};

	/// <summary>
	/// Represents codecs interface for encoding/decoding.
	/// </summary>
	public interface ICoder {
		/// <summary>
		/// Encode/decode one block
		/// </summary>
		/// <param name="inStream">Stream for input data</param>
		/// <param name="outStream">Stream for output data</param>
		/// <param name="inSize">Size of input data (-1 if unknown)</param>
		/// <param name="outSize">Size of output data (-1 if unknown)</param>
		/// <param name="progress">Callback progress reference</param>
		void Code(Stream inStream, Stream outStream,
         Int64 inSize, Int64 outSize, ICodeProgress progress);
	};
		
	/// <summary>
	/// Provides the fields that represent codec properties identifiers.
	/// </summary>
	public enum CoderPropID {
	  /// <summary>
	  /// Specifies size of dictionary.
	  /// </summary>
	  DictionarySize = 0x400,
	  /// <summary>
	  /// Specifies size of memory.
	  /// </summary>
	  UsedMemorySize,
	  /// <summary>
	  /// Specifies size of order.
	  /// </summary>
	  Order,
	  /// <summary>
	  /// Specifies value of pos state bits.
	  /// </summary>
	  PosStateBits = 0x440,
	  /// <summary>
	  /// Specifies value of lit context bits.
	  /// </summary>
	  LitContextBits,
	  /// <summary>
	  /// Specifies value of lit pos bits.
	  /// </summary>
	  LitPosBits,
	  /// <summary>
	  /// Specifies number of fast bytes.
	  /// </summary>
	  NumFastBytes = 0x450,
	  /// <summary>
	  /// Specifies match finder type.
	  /// </summary>
	  MatchFinder,
	  /// <summary>
	  /// Specifies number of passes.
	  /// </summary>
	  NumPasses = 0x460,
	  /// <summary>
	  /// Specifies algorithm.
	  /// </summary>
	  Algorithm = 0x470,
	  /// <summary>
	  /// Specifies multithreading.
	  /// </summary>
	  MultiThread = 0x480,
	  /// <summary>
	  /// Specifies end marker.
	  /// </summary>
	  EndMarker = 0x490
	};

	/// <summary>
	/// Represents codecs interface for properties setting.
	/// </summary>
	public interface ISetCoderProperties {
	  /// <summary>
	  /// Sets properties of codec.
	  /// </summary>
	  /// <param name="propIDs">Array of property ids.</param>
	  /// <param name="properties">Array of property objects.</param>
	  void SetCoderProperties(CoderPropID[] propIDs, object[] properties);
	};

	/// <summary>
	/// Represents codecs interface for decoder properties setting.
	/// </summary>
	public interface ISetDecoderProperties {
	  /// <summary>
	  /// Sets properties of codec.
	  /// </summary>
	  /// <param name="properties">Array of bytes, representing the properties.</param>
	  void SetDecoderProperties(byte[] properties);
	};

	/// <summary>
	/// Represents codecs interface for saving in the stream.
	/// </summary>
	public interface IWriteCoderProperties {
	  /// <summary>
	  /// Writes properties of codec.
	  /// </summary>
	  /// <param name="outStream">Stream where properties should be written.</param>
	  void WriteCoderProperties(Stream outStream);
	};
}
