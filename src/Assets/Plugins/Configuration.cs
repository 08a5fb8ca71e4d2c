/*
 * Maps a configuration XML document rooted at <dbstation> onto nested classes: interface texture
 * paths, side-menu stacks, languages, a solution catalog and demo scenarios. Load reads a file
 * into a new ConfigurationManager and Save writes this one back. Each list is a Configuration<T>
 * that stores its items in a dictionary keyed by their name attribute. Deserialization adds each
 * item through Add, so two sibling elements with the same name make it throw.
 */
using System.Xml;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;

[XmlRoot("dbstation")]
public class ConfigurationManager
{
    /* IHM GUI textures */
    public class IHMtextures
    {
        [XmlElement("title")]
        public string TitlePath;

        [XmlElement("titleCatalog")]
        public string TitleCatalogPath;

        [XmlElement("titleScenario")]
        public string TitleScenarioPath;

        [XmlArray("popups"), XmlArrayItem("popup")]
        public Configuration<Popup> Popups;

        public IHMtextures()
        {
            TitlePath = string.Empty;
            TitleCatalogPath = string.Empty;
            TitleScenarioPath = string.Empty;
        }
    }

    /* Tosh informations */
    public class Tosh : Nameable
    {
        public string Position;
        public string Surname;
        /// <summary>
        /// XmlSerializer uses the parameterless constructor; its default name stays only when the
        /// element has no name attribute.
        /// </summary>
        public Tosh() : base("Robin") { }
        public Tosh(string pName) : base(pName) { }
    }

    /* Scenario avaibility states */
    public class CatalogSolutionAvaibility : Nameable
    {
        /// <summary>
        /// Parsed as an XML boolean, so "true", "false", "1" and "0" are accepted.
        /// </summary>
        [XmlAttribute("active")]
        public bool Active;

        public CatalogSolutionAvaibility() : base("avaibility") { }
    }

    /* Solution within catalog */
    public class CatalogSolution : Linkable<CatalogType>
    {
        #region XML attributes
        [XmlAttribute("market")]
        public string Market;

        [XmlElement("model")]
        public string ModelName;

        [XmlElement("icon")]
        public string IconPath;

        [XmlElement("desc")]
        public string DescriptionPath;

        [XmlElement("curve")]
        public string CurvePath;

        [XmlElement("product")]
        public string ProductPath;

        [XmlElement("sound")]
        public string SoundPrefix;

        /// <summary>
        /// Read from &lt;avaibility&gt; items inside an &lt;avaibilities&gt; wrapper. Items without
        /// a name all keep the constructor's name, so a second unnamed item collides in the
        /// dictionary.
        /// </summary>
        [XmlArray("avaibilities"), XmlArrayItem("avaibility")]
        public Configuration<CatalogSolutionAvaibility> Avaibilities;
        #endregion


        public CatalogSolution() : base("solution")
        {
            Market = string.Empty;
            ModelName = string.Empty;
            IconPath = string.Empty;
            DescriptionPath = string.Empty;
            CurvePath = string.Empty;
            ProductPath = string.Empty;
            SoundPrefix = string.Empty;

            Avaibilities = new Configuration<CatalogSolutionAvaibility>();
        }
    }

    /* Solution type within catalog (DAS, building, lavatory) */
    public class CatalogType : Nameable
    {
        /// <summary>
        /// With XmlElement on a collection, the &lt;solution&gt; elements sit directly inside
        /// &lt;typeSolution&gt; with no wrapper element.
        /// </summary>
        [XmlElement(ElementName = "solution")]
        public LinkedConfiguration<CatalogSolution, CatalogType> Solutions;

        public CatalogType() : base("typeSolution")
        {
            // Passing this makes each solution added to the collection get this type as its
            // Parent.
            Solutions = new LinkedConfiguration<CatalogSolution, CatalogType>(this);
        }
    }

    /* Global structure for solutions catalog */
    public class Catalog : Nameable
    {
        /// <summary>
        /// The &lt;typeSolution&gt; elements sit directly inside &lt;catalog&gt;, with no wrapper
        /// element.
        /// </summary>
        [XmlElement(ElementName = "typeSolution")]
        public Configuration<CatalogType> Types;

        public Catalog() : base("catalog")
        {
            Types = new Configuration<CatalogType>();
        }
    }

    /* Global structure for demo scenario */
    public class ScenarioSample : Nameable
    {
        /// <summary>
        /// Refers to a catalog type by its name string.
        /// </summary>
        [XmlAttribute("typeSolution")]
        public string TypeSolution;

        [XmlElement("menu")]
        public string MenuPath;

        [XmlElement("message")]
        public string MessagePath;

        [XmlElement("sound")]
        public string SoundPrefix;

        public ScenarioSample() : base("sample")
        {
            TypeSolution = string.Empty;
            MenuPath = string.Empty;
            MessagePath = string.Empty;
            SoundPrefix = string.Empty;
        }
    }

    /* Scenario applied for a country */
    public class ScenarioCountrySample : Nameable
    {
        /// <summary>
        /// The &lt;sample&gt; elements sit directly inside &lt;country&gt;.
        /// </summary>
        [XmlElement(ElementName = "sample")]
        public Configuration<ScenarioSample> Samples;

        public ScenarioCountrySample() : base("country")
        {
            Samples = new Configuration<ScenarioSample>();
        }
    }

    /* Scenario structures within scenarios */
    public class Scenario : Nameable
    {
        [XmlAttribute("message")]
        public string Message;

        /// <summary>
        /// The &lt;country&gt; elements sit directly inside &lt;scenario&gt;.
        /// </summary>
        [XmlElement(ElementName = "country")]
        public Configuration<ScenarioCountrySample> Countries;

        public Scenario() : base("scenario")
        {
            Countries = new Configuration<ScenarioCountrySample>();
        }
    }


    /* Configuration manager structure */
    [XmlElement(ElementName = "ihm")]
    public IHMtextures IHM;

    /* Stack menus structures for design (left menu on screen, etc...) */
    public class IconStackMenu
    {
        [XmlElement("on")]
        public string OnPath;

        [XmlElement("off")]
        public string OffPath;

        [XmlElement("close")]
        public string ClosePath;

        public IconStackMenu()
        {
            OnPath = string.Empty;
            OffPath = string.Empty;
            ClosePath = string.Empty;
        }
    }

    public class ButtonStackMenu : Nameable
    {
        [XmlAttribute("label")]
        public string LabelHomeID;

        [XmlElement("enable")]
        public string EnablePath;

        [XmlElement("disable")]
        public string DisablePath;

        [XmlElement("home")]
        public string LabelPath;

        public ButtonStackMenu() : base("scene")
        {
            LabelHomeID = string.Empty;
            EnablePath = string.Empty;
            DisablePath = string.Empty;
            LabelPath = string.Empty;
        }
    }

    public class StackMenu : Nameable
    {
        /// <summary>
        /// Parsed as an XML boolean attribute.
        /// </summary>
        [XmlAttribute("direct")]
        public bool DirectLink;

        [XmlElement("icon")]
        public IconStackMenu Icon;

        [XmlArray("scenes"), XmlArrayItem("scene")]
        public Configuration<ButtonStackMenu> Scenes;

        public StackMenu() : base("stack")
        {
            Scenes = new Configuration<ButtonStackMenu>();
        }
    }

    /// <summary>
    /// Read from &lt;stack&gt; items inside a &lt;menu&gt; wrapper, keyed by each stack's name.
    /// </summary>
    [XmlArray("menu"), XmlArrayItem("stack")]
    public Configuration<StackMenu> StackMenus;


    /* Language structure with informations about textures */
    public class Language : Nameable
    {
        [XmlElement("current")]
        public string CurrentPath;

        [XmlElement("selected")]
        public string SelectedPath;

        [XmlElement("unselected")]
        public string UnselectedPath;

        public Language() : base("lang") { }
    }

    /// <summary>
    /// Read from &lt;language&gt; items inside a &lt;languages&gt; wrapper.
    /// </summary>
    [XmlArray("languages"), XmlArrayItem("language")]
    public Configuration<Language> Languages;


    /* Popup structure for notifications */
    public class Popup : Nameable
    {
        [XmlElement("popupath")]
        public string PopupPath;

        public Popup() : base("popup") { }
    }

    /* Solutions catalog */
    [XmlElement(ElementName = "catalog")]
    public Catalog ActiveCatalog;


    /* Demo scenarios */
    [XmlArray("scenarios"), XmlArrayItem("scenario")]
    public Configuration<Scenario> Scenarios;


    /// <summary>
    /// Creates every collection and the catalog so that a new manager can be filled or saved
    /// straight away. IHM stays null, and the serializer leaves a null element out.
    /// </summary>
    public ConfigurationManager()
    {
        StackMenus = new Configuration<StackMenu>();
        Languages = new Configuration<Language>();
        ActiveCatalog = new Catalog();
        Scenarios = new Configuration<Scenario>();
    }

    public void Save(string path)
    {
        var serializer = new XmlSerializer(typeof(ConfigurationManager));

        // FileMode.Create replaces an existing file or creates a new one.
        using (var stream = new System.IO.FileStream(path, System.IO.FileMode.Create))
        {
            serializer.Serialize(stream, this);
        }
    }

    public static ConfigurationManager Load(string path)
    {
        var serializer = new XmlSerializer(typeof(ConfigurationManager));

        // Opens the file read-only; a missing file throws before any parsing.
        using (var stream = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read))
        {
            var settings = new XmlReaderSettings();
            // A DTD in the file makes the reader throw an XmlException, and a null resolver stops
            // external resources from being fetched.
            settings.ProhibitDtd = true;
            settings.XmlResolver = null;
            using (var reader = XmlReader.Create(stream, settings))
            {
                // Malformed XML or duplicate names throw out of Deserialize; the as-cast yields
                // null only when the root object is not a ConfigurationManager.
                return serializer.Deserialize(reader) as ConfigurationManager;
            }
        }
    }
}
