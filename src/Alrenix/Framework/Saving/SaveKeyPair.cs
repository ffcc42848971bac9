/*
 * Pairs an identifier string with a SaveObjectType, both set only through the constructor.
 */
namespace Alrenix.Framework.Saving {

	public class SaveKeyPair {

		public string identifier;

        public SaveObjectType type;

        public SaveKeyPair(string identifier, SaveObjectType type) {
			this.identifier = identifier;
            this.type = type;
        }

    }
}
