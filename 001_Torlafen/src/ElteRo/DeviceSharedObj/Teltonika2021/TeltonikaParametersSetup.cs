/*
 * Fills a shared lookup of parameter descriptions, keyed first by device subtype and then by
 * parameter ID, for one subtype per instance. The constructor stores the caller's dictionary and
 * subtype. It then runs the derived Initialize, which registers entries through Add and AddBinary.
 * Last comes the optional override step, which changes entries already added.
 */
using System.Collections.Generic;

namespace ElteRo.DeviceSharedObj.Teltonika2021
{
	abstract class TeltonikaParametersSetup // base class
	{
		/// <summary>
		/// Owned by the caller and filled in place, so setups for different subtypes can share one
		/// outer dictionary.
		/// </summary>
		private readonly Dictionary<ETeltonikaSubtype, Dictionary<int, TeltonikaParamInfo>> Parameters;
		ETeltonikaSubtype Subtype;
		#region Constructor
		public TeltonikaParametersSetup(Dictionary<ETeltonikaSubtype, Dictionary<int, TeltonikaParamInfo>> parameters, ETeltonikaSubtype subtype)
		{
			this.Parameters = parameters;
			this.Subtype = subtype;
			Initialize();
			// Runs after Initialize so that AddOverride finds the entries it changes; in C# both
			// run before any derived constructor body.
			InitializeLannobexOverrides();
		}

		protected abstract void Initialize();

		protected virtual void InitializeLannobexOverrides()
		{ }
		#endregion // Constructor
		#region Initalization
		/// <summary>
		/// Creates the inner dictionary for the subtype on first use; adding the same ID twice
		/// throws from Dictionary.Add.
		/// </summary>
		protected void Add(int id, string name, int bytesCount, ESignType signType, long minValue, long maxValue, double multiplier, string unit, string description, string devSupport)
		{
			Dictionary<int, TeltonikaParamInfo> paramsType;
			if (!Parameters.TryGetValue(Subtype, out paramsType))
			{
				paramsType = new Dictionary<int, TeltonikaParamInfo>();
				Parameters.Add(Subtype, paramsType);
			}
			var paramInfo = new TeltonikaParamInfo(id, name, bytesCount, signType, minValue, maxValue, multiplier, unit, description, devSupport);
			paramsType.Add(id, paramInfo);
		}

		protected void AddBinary(int id, ulong bitmask, string name, string description, string devSupport)
		{
			// The ID must already be registered through Add, otherwise the indexer throws
			// KeyNotFoundException.
			Parameters[this.Subtype][id].AddBinaryParamInfo(bitmask, name, description, devSupport);
		}

		/// <summary>
		/// Does nothing when the subtype or the ID is not yet registered, so overrides for unknown
		/// parameters are ignored.
		/// </summary>
		protected void AddOverride(int id, long? minValue, long? maxValue, double? multiplier, string unit, string description)
		{
			Dictionary<int, TeltonikaParamInfo> paramsType;
			if (!Parameters.TryGetValue(Subtype, out paramsType))
				return;
			TeltonikaParamInfo paramInfo;
			if (!paramsType.TryGetValue(id, out paramInfo))
				return;
			// A null argument keeps the old value; the multiplier scales the existing one instead
			// of replacing it, e.g. 0.1 over 0.01 gives 0.001. An empty unit or description also
			// keeps the old text. The named bits are carried over.
			paramsType[id] = new TeltonikaParamInfo(paramInfo.ID, paramInfo.Name, paramInfo.BytesCount, paramInfo.SignType, minValue.HasValue ? minValue.Value : paramInfo.MinValue, maxValue.HasValue ? maxValue.Value : paramInfo.MaxValue, multiplier.HasValue ? multiplier.Value * paramInfo.Multiplier : paramInfo.Multiplier, string.IsNullOrEmpty(unit) ? paramInfo.Unit : unit, string.IsNullOrEmpty(description) ? paramInfo.Description : description, paramInfo.DevSupport);
			foreach (TeltonikaBinaryParamInfo bin in paramInfo.GetBinaryParamList())
				paramsType[id].AddBinaryParamInfo(bin.Bitmask, bin.Name, bin.Description, bin.DevSupport);
		}
		#endregion // Initalization
	}
}
