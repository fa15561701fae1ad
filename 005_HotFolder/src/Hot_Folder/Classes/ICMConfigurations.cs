using System;
using System.Xml.Serialization;
using HotPrints.Classes.Printers.Definitions;

namespace Hot_Folder.Classes
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public partial class ICMConfigurations {
    
        private ICMConfigurationsPrinter[] printerField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Printer")]
        public ICMConfigurationsPrinter[] Printer {
            get {
                return this.printerField;
            }
            set {
                this.printerField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class ICMConfigurationsPrinter {
        
        private bool enabledField;
        
        private uint printerTypesField;
        
        private string printerNameField;
        
        private string iCMFolderField;
        
        private string defaultICMField;
        
        private bool purePremiumField;
        
        private bool purePremiumFieldSpecified;
        
        /// <remarks/>
        public bool Enabled {
            get {
                return this.enabledField;
            }
            set {
                this.enabledField = value;
            }
        }
        
        /// <remarks/>
        public uint PrinterTypes {
            get {
                return this.printerTypesField;
            }
            set {
                this.printerTypesField = value;
            }
        }
        
        /// <remarks/>
        public string PrinterName {
            get {
                return this.printerNameField;
            }
            set {
                this.printerNameField = value;
            }
        }
        
        /// <remarks/>
        public string ICMFolder {
            get {
                return this.iCMFolderField;
            }
            set {
                this.iCMFolderField = value;
            }
        }
        
        /// <remarks/>
        public string DefaultICM {
            get {
                return this.defaultICMField;
            }
            set {
                this.defaultICMField = value;
            }
        }
        
        /// <remarks/>
        public bool PurePremium {
            get {
                return this.purePremiumField;
            }
            set {
                this.purePremiumField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PurePremiumSpecified {
            get {
                return this.purePremiumFieldSpecified;
            }
            set {
                this.purePremiumFieldSpecified = value;
            }
        }
    }
}
