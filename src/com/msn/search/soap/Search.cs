#pragma warning disable 1591

namespace simpleBlog.com.msn.search.soap {
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;


    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.1433")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/MSNSearch/2005/09/fex")]
    [System.FlagsAttribute()]
    public enum ResultFieldMask {
        
        /// <remarks/>
        All = 1,
        
        /// <remarks/>
        Title = 2,
        
        /// <remarks/>
        Description = 4,
        
        /// <remarks/>
        Url = 8,
        
        /// <remarks/>
        DisplayUrl = 16,
        
        /// <remarks/>
        CacheUrl = 32,
        
        /// <remarks/>
        Source = 64,
        
        /// <remarks/>
        SearchTags = 128,
        
        /// <remarks/>
        Phone = 256,
        
        /// <remarks/>
        DateTime = 512,
        
        /// <remarks/>
        Address = 1024,
        
        /// <remarks/>
        Location = 2048,
        
        /// <remarks/>
        SearchTagsArray = 4096,
        
        /// <remarks/>
        Summary = 8192,
        
        /// <remarks/>
        ResultType = 16384,
        
        /// <remarks/>
        Image = 32768,
        
        /// <remarks/>
        Video = 65536,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.1433")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/MSNSearch/2005/09/fex")]
    public enum SafeSearchOptions {
        
        /// <remarks/>
        Moderate,
        
        /// <remarks/>
        Strict,
        
        /// <remarks/>
        Off,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1433")]
    public delegate void SearchCompletedEventHandler(object sender, SearchCompletedEventArgs e);
    
    public partial class SearchCompletedEventArgs : System.EventArgs {
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.1433")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/MSNSearch/2005/09/fex")]
    [System.FlagsAttribute()]
    public enum SearchFlags {
        
        /// <remarks/>
        None = 1,
        
        /// <remarks/>
        MarkQueryWords = 2,
        
        /// <remarks/>
        DisableSpellCorrectForSpecialWords = 4,
        
        /// <remarks/>
        DisableHostCollapsing = 8,
        
        /// <remarks/>
        DisableLocationDetection = 16,
        
        /// <remarks/>
        DisableWebQueryAlteration = 32,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.1433")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/MSNSearch/2005/09/fex")]
    [System.FlagsAttribute()]
    public enum SortByType {
        
        /// <remarks/>
        Default = 1,
        
        /// <remarks/>
        Relevance = 2,
        
        /// <remarks/>
        Distance = 4,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.1433")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/MSNSearch/2005/09/fex")]
    public enum SourceType {
        
        /// <remarks/>
        Web,
        
        /// <remarks/>
        News,
        
        /// <remarks/>
        Ads,
        
        /// <remarks/>
        InlineAnswers,
        
        /// <remarks/>
        PhoneBook,
        
        /// <remarks/>
        WordBreaker,
        
        /// <remarks/>
        Spelling,
        
        /// <remarks/>
        QueryLocation,
        
        /// <remarks/>
        Image,
        
        /// <remarks/>
        Video,
    }
}

#pragma warning restore 1591
