using System;
using System.Collections.Generic;

using calrivel.jbdict.settings;
using calrivel.jbdict.tools;

namespace calrivel.jbdict.factory.providers.other {
    /// <summary>
    /// Summary description for OtherDictSetData.
    /// </summary>
    public class OtherDictSetData : IComparable {

        /// <summary>
        /// Defaults to "OTHER", but the setter allows any value.
        /// </summary>
        private string dictSetProvider = "OTHER";
        private string dictSetName;

        private string dictSetDescr;

        private string dictSetFile;
        /// <summary>
        /// These string settings stay null until assigned; nothing in this class checks them.
        /// </summary>
        private string dictSetResolveType ;
        private string dictSetCustomClass;
        private string dictSetCustomAssembly;
        private string dictSetProperString;
        private string dictSetMinVersion;

        /// <summary>
        /// Created once and exposed without a setter, so callers add dictionaries to this same
        /// list.
        /// </summary>
        private List<OtherDictData> dictSetDicts = new List<OtherDictData>();

        /// <summary>
        /// Constructor
        /// </summary>
        public OtherDictSetData() {}

        /// <summary>
        /// Gets the provider type ("OTHER") identifying this implementation of DictSetData.
        /// </summary>
        public string DictSetProvider {
            get { return dictSetProvider; }
            set { dictSetProvider = value; }
        }

        /// <summary>
        /// Gets the name of the dictionary set.
        /// </summary>
        public string DictSetName {
            get { return dictSetName; }
            set { dictSetName = value; }
        }

        /// <summary>
        /// Gets the dictionary set description.
        /// </summary>
        public string DictSetDescr {
            get { return dictSetDescr; }
            set { dictSetDescr = value; }
        }

        /// <summary>
        /// Gets the file name.
        /// </summary>
        public string DictSetFile {
            get { return dictSetFile; }
            set { dictSetFile = value; }
        }

        /// <summary>
        /// Gets the resolve type attribute used to resolve data provider.
        /// </summary>
        public string DictSetResolveType  { 
            get { return dictSetResolveType ; } 
            set { dictSetResolveType  = value; } 
        }

        /// <summary>
        /// Gets the custom class name used to resolve the data provider.
        /// The custom class is applicable in cases when the forma is unknow, programmaticaly resolved
        /// or executed with specific paramters.
        /// </summary>
        public string DictSetCustomClass { 
            get { return dictSetCustomClass; } 
            set { dictSetCustomClass = value; } 
        }

        /// <summary>
        /// Gets the custom assembly that implements the provider interface. This property is applicable
        /// when the provider is custom class in a custom assembly sitting separately from the main application
        /// (third party) and is implementing the dictionary data provider interface.
        /// </summary>
        public string DictSetCustomAssembly { 
            get { return dictSetCustomAssembly; } 
            set { dictSetCustomAssembly = value; } 
        }

        /// <summary>
        /// Gets the proper string used for formatting given data provider.
        /// </summary>
        public string DictSetProperString { 
            get { return dictSetProperString; } 
            set { dictSetProperString = value; } 
        }

        /// <summary>
        /// Gets the minimum version of the client (application) required for this data provider.
        /// This may still be insufficient especially for user-customized data which depends on specific
        /// version of the data, so it is only an indication what is the minimum client version that could
        /// perform things like parse modified HTML, or know about specific non-crucial elements, etc.
        /// </summary>
        public string DictSetMinVersion { get { return dictSetMinVersion; } set { dictSetMinVersion = value; } }

        /// <summary>
        /// Gets the list of custom dictionaries defined within the dictionary set (file).
        /// </summary>
        public List<OtherDictData> DictSetDicts { get { return dictSetDicts; } }

        /// <summary>
        /// Gets the DictSetName
        /// </summary>
        public override string ToString() { return dictSetName; }

        public int CompareTo(Object obj) {
            // Sorting is by set name with culture-sensitive string comparison; a null name on this
            // instance throws.
            if (obj is OtherDictSetData) { return dictSetName.CompareTo(((OtherDictSetData)obj).dictSetName); }
            // Any other object, including null, compares as equal, so mixed lists sort without
            // throwing.
            return 0;
        }
    }
}
