/*
 * Merges attribute dictionaries by summing the values under each key. The range overload first
 * turns each range into a number by drawing it, so it gives fresh values on every call.
 */
using System.Collections.Generic;
using System.Linq;

namespace Util {
	public static class AttributeUtil {
		// a new dictionary holding every key of both, the values added; the inputs stay as they were
		public static Dictionary<string, int> CombineAttribute(Dictionary<string, int> attributes, Dictionary<string, int> bonus) {
			Dictionary<string, int> combined = new Dictionary<string, int>(attributes);
			foreach (KeyValuePair<string, int> attribute in bonus) {
				// For example, {hp: 5} with bonus {hp: 2, attack: 1} gives {hp: 7, attack: 1}.
				combined[attribute.Key] = (combined.ContainsKey(attribute.Key) ? combined[attribute.Key] : 0) + attribute.Value;
			}
			return combined;
		}

		public static Dictionary<string, int> CombineAttribute(Dictionary<string, int> attributes, Dictionary<string, VariableRange> bonus) {
			return CombineAttribute(attributes, RandomToAttribute(bonus));
		}

		public static Dictionary<string, int> RandomToAttribute(Dictionary<string, VariableRange> ranges) {
			return ranges.ToDictionary(range => range.Key, range => range.Value.Draw());
		}
	}
}
