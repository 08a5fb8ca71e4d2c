/*
 * Loads four XML files from the Config folder under the application's data path into in-memory
 * tables once, when the single manager component wakes, and then serves them through accessors and
 * name lookups. Awake runs the parsers in a fixed order: main configuration, catalogs, interface
 * definitions, then scenarios. Each parser builds its own table and reads none of the others'
 * results. The nested classes are the parsed records, and most collections derive from
 * Configuration, which pairs a name-keyed Hashtable with a list of keys in insertion order.
 * Constructors and setters are internal, so code outside the assembly can only read the records.
 * Several getters for optional parts log an error but still return null when the part was never
 * set.
 */
using UnityEngine;
using System.Collections;
using System.Xml;

public class TelverioManager : MonoBehaviour
{
    //protection attributes
    protected AppConfig mConfiguration;
    /// <summary>
    /// Catalogs keyed by catalog name. It stays null until ParseCatalogs accepts catalogue.xml, and
    /// stays null for good if that file's root element is not catalogs.
    /// </summary>
    protected Hashtable mCatalogs;
    /// <summary>
    /// IHM records keyed by their name attribute. It is created only when ihm.xml has the ihms
    /// root.
    /// </summary>
    protected Hashtable mIHMs;
    /// <summary>
    /// Scenario records keyed by name. It is created only when scenarios.xml has the scenarios
    /// root.
    /// </summary>
    protected Hashtable mScenarios;
    //safty attirbutes of singleton
    private static TelverioManager sManager;
    
    public TelverioManager()
    { }
    //content accessors
    public AppConfig configuration { get{ return mConfiguration; } }
    /// <summary>
    /// Returns the live table, not a copy, so adding or removing entries changes what selectCatalog
    /// finds.
    /// </summary>
    public Hashtable catalogs { get{ return mCatalogs; } }
    public Hashtable ihms { get{ return mIHMs; } }
    public Hashtable scenarios { get{ return mScenarios; } }

    /// <summary>
    /// An unknown name gives null rather than an exception, because Hashtable's indexer returns
    /// null for a missing key and casting null succeeds.
    /// </summary>
    public Catalog selectCatalog(string pName)
    { return (Catalog) mCatalogs[pName]; }
    public IHM selectIHM(string pName)
    { return (IHM) mIHMs[pName]; }
    public Scenario selectScenario(string pName)
    { return (Scenario) mScenarios[pName]; }
    
    //accessor of the singleton instance
    public static TelverioManager Instance
    {
        get
        {
            // Creates the manager on first use. On an active GameObject, AddComponent runs Awake
            // before it returns, so Awake has already set sManager to this same component and
            // parsed every file before the assignment below.
            if(sManager == null)
            {
                GameObject manager = new GameObject("TelverioManager");
                sManager = manager.AddComponent<TelverioManager>();
            }
            return sManager;
        }
    }
    
    //on load, automaticaly called by the application
    void Awake()
    {
        // This runs before the duplicate check, so a second instance is also kept across scene
        // loads even though it parses nothing.
        DontDestroyOnLoad(transform.gameObject);
        // Uses UnityEngine.Object's bool conversion, which is false for null and also for a
        // destroyed manager. A destroyed manager is therefore replaced by this instance, which
        // then parses again.
        if(sManager)
        {
            Debug.LogError("Multiple TelverioManager instances on "+sManager.gameObject.name+" and "+gameObject.name);
        }else
        {
            // Set before parsing, so Instance returns this object even if a parser throws part way
            // through.
            sManager = this;
            //manage path
            ParseConfig         (Application.dataPath +"/Config/config.xml");
            ParseCatalogs       (Application.dataPath +"/Config/catalogue.xml");
            ParseIHMs           (Application.dataPath +"/Config/ihm.xml");
            ParseScenarios      (Application.dataPath +"/Config/scenarios.xml");
        }
    }
    
    //on launch, automaticaly called by the application
    void Start()
    {}
    
    //on each tick, automaticaly called by the application
    void Update()
    {}
        
    //parse the main configuration file
    private void ParseConfig(string lXMLfilename)
    {
        // Expected shape: a telverio root with an ihm attribute and optional delay and shutdown
        // attributes. It has a catalog child of typeSolution and solution elements, and a
        // scenarios child of scenario and solution elements.
        XmlDocument lXMLdocument    = new XmlDocument();
        lXMLdocument.Load(lXMLfilename);
        XmlAttributeCollection attrs    = lXMLdocument.DocumentElement.Attributes;
        XmlAttribute ihm                = attrs["ihm"];
        // Either failure logs and returns before mConfiguration is created, so configuration stays
        // null.
        if(lXMLdocument.DocumentElement.Name != "telverio" || ihm == null)
        { Debug.LogError("config.xml : wrong document format!"); return; }
        
        // The ihm attribute's value becomes the AppConfig name, which is later read back through
        // ihmName.
        mConfiguration              = new AppConfig(ihm.InnerXml);
        
        //id the delay attribute exists, set it as IHM's delay
        XmlAttribute delay          = attrs["delay"];
        // Without the attribute, ihmDelay keeps the -1 set in the AppConfig constructor, so -1
        // means the file gave no delay.
        if(delay != null)
        { mConfiguration.ihmDelay   = int.Parse(delay.InnerXml); }
        //id the shutdown attribute exists, set it as application's delay
        XmlAttribute shutdown       = attrs["shutdown"];
        // InvariantCulture makes a value such as 2.5 parse to the same number on machines whose
        // locale uses a comma as the decimal separator.
        if(shutdown != null)
        { mConfiguration.shutdownDelay = float.Parse(shutdown.InnerXml, System.Globalization.CultureInfo.InvariantCulture); }
        
        // A bare name in SelectSingleNode matches only the first direct child element called
        // catalog.
        XmlNode catNode             = lXMLdocument.DocumentElement.SelectSingleNode("catalog");
        // Returning here leaves mConfiguration created but with a null catalog and no scenarios.
        // The catalog getter then logs an error when read.
        if(catNode == null || catNode.Attributes["name"] == null)
        { Debug.LogError("config.xml : wrong document format!"); return; }
        AppConfig.CatalogConfig catalog  = new AppConfig.CatalogConfig(catNode.Attributes["name"].InnerXml);
        
        XmlNodeList types           = catNode.SelectNodes("typeSolution");
        for(var t=0; t<types.Count; t++)
        {
            // A typeSolution element without a name is skipped together with all its solutions.
            if(types[t].Attributes["name"] != null)
            {
                AppConfig.TypeConfig myType = new AppConfig.TypeConfig(types[t].Attributes["name"].InnerXml);
                XmlNodeList solutions = types[t].SelectNodes("solution");
                for(var s=0; s<solutions.Count; s++)
                {
                    XmlAttribute sname  = solutions[s].Attributes["name"];
                    XmlAttribute sactive= solutions[s].Attributes["active"];
                    
                    // Both attributes are required. bool.Parse accepts true or false in any letter
                    // case and throws on any other text.
                    if(sname != null && sactive != null)
                    {
                        AppConfig.SolutionConfig mySolution = new AppConfig.SolutionConfig(myType, sname.InnerXml, bool.Parse(sactive.InnerXml));
                        XmlNode document    = solutions[s].SelectSingleNode("doc");
                        // The doc child is optional. When it is absent or lacks lang or en,
                        // document stays null and its getter logs on read.
                        if(document != null)
                        {
                            XmlAttribute attr_lang = document.Attributes["lang"];
                            XmlAttribute attr_en   = document.Attributes["en"];
                            if(attr_lang != null && attr_en != null)
                            { mySolution.document = new LocalizedString(attr_lang.InnerXml, attr_en.InnerXml); }
                        }
                        // addData overwrites a repeated name in the table but appends that name to
                        // the key list again.
                        myType.addSolution(mySolution.name, mySolution);
                    }
                }
                catalog.addType(myType.name, myType);
            }
        }
        // Assigned only after the whole catalog section is read, so the scenario loop below can
        // look up solutions in it.
        mConfiguration.catalog = catalog;
        
        XmlNode myScenarios     = lXMLdocument.DocumentElement.SelectSingleNode("scenarios");
        if(myScenarios == null)
        { Debug.LogError("config.xml : wrong document format!"); return; }
        XmlNodeList scenarios   = myScenarios.SelectNodes("scenario");
        for(var s=0; s<scenarios.Count; s++)
        {
            if(scenarios[s].Attributes["name"] != null)
            {
                AppConfig.ScenarioConfig myScenario = new AppConfig.ScenarioConfig(scenarios[s].Attributes["name"].InnerXml);
                XmlNodeList solutions = scenarios[s].SelectNodes("solution");
                for(var ss=0; ss<solutions.Count; ss++)
                {
                    XmlAttribute sname  = solutions[ss].Attributes["name"];
                    XmlAttribute sactive= solutions[ss].Attributes["active"];
                    
                    if(sname != null && sactive != null)
                    {
                        // Each scenario solution takes the type of the catalog solution with the
                        // same name, searched across all types, and a name absent from the catalog
                        // gives a null type. Example: a scenario entry A with active false, where
                        // the catalog holds A under type T, yields a SolutionConfig with type T,
                        // name A and isActive false. The flag comes from the scenario entry, not
                        // the catalog.
                        AppConfig.SolutionConfig myCatSolution = catalog.selectSolution(sname.InnerXml);
                        AppConfig.SolutionConfig mySolution = new AppConfig.SolutionConfig(myCatSolution == null ? null : myCatSolution.type, sname.InnerXml, bool.Parse(sactive.InnerXml));
                        myScenario.addSolution(mySolution.name, mySolution);
                    }
                }
                mConfiguration.addScenario(myScenario.name, myScenario);
            }
        }

    }
    
    //parse catalogs configuration files
    private void ParseCatalogs(string lXMLfilename)
    {
        // Expected shape: a catalogs root of catalog elements, each holding typeSolution elements.
        // Their solution elements carry name and market attributes and optional icon, desc, curve
        // and sound children.
        XmlDocument lXMLdocument    = new XmlDocument();
        lXMLdocument.Load(lXMLfilename);
        if(lXMLdocument.DocumentElement.Name != "catalogs")
        { Debug.LogError("catalogue.xml : wrong document format!"); return; }
        // The table is created only after the root check, so a wrong root leaves catalogs null.
        mCatalogs = new Hashtable();
        
        XmlNodeList catalogs        = lXMLdocument.DocumentElement.SelectNodes("catalog");
        for(var cat=0; cat<catalogs.Count; cat++)
        {
            XmlAttribute cname      = catalogs[cat].Attributes["name"];
            if(cname != null)
            {
                Catalog catalog     = new Catalog(cname.InnerXml);
                XmlNodeList types   = catalogs[cat].SelectNodes("typeSolution");
                for(var t=0; t<types.Count; t++)
                {
                    XmlAttribute tname  = types[t].Attributes["name"];
                    if(tname != null)
                    {
                        Catalog.Type myType = new Catalog.Type(tname.InnerXml);
                        XmlNodeList solutions = types[t].SelectNodes("solution");
                        for(var s=0; s<solutions.Count; s++)
                        {
                            XmlAttribute sname  = solutions[s].Attributes["name"];
                            XmlAttribute market = solutions[s].Attributes["market"];
                            
                            // Solutions missing either name or market are dropped.
                            if(sname != null && market != null)
                            {
                                Catalog.Solution mySolution = new Catalog.Solution(myType, sname.InnerXml, market.InnerXml);
                                XmlNode icon        = solutions[s].SelectSingleNode("icon");
                                XmlNode desc        = solutions[s].SelectSingleNode("desc" );
                                XmlNode curve       = solutions[s].SelectSingleNode("curve");
                                XmlNode sound       = solutions[s].SelectSingleNode("sound");
                                
                                // Each of icon, desc and curve is set only when its element
                                // carries both lang and en. Otherwise the field stays null and its
                                // getter logs on read.
                                if(icon != null)
                                {
                                    XmlAttribute attr_lang = icon.Attributes["lang"];
                                    XmlAttribute attr_en   = icon.Attributes["en"];
                                    if(attr_lang != null && attr_en != null)
                                    {mySolution.iconPath = new LocalizedString(attr_lang.InnerXml, attr_en.InnerXml);}
                                }
                                if(desc != null)
                                {
                                    XmlAttribute attr_lang = desc.Attributes["lang"];
                                    XmlAttribute attr_en   = desc.Attributes["en"];
                                    if(attr_lang != null && attr_en != null)
                                    {mySolution.descriptionPath = new LocalizedString(attr_lang.InnerXml, attr_en.InnerXml);}
                                }
                                if(curve != null)
                                {
                                    XmlAttribute attr_lang = curve.Attributes["lang"];
                                    XmlAttribute attr_en   = curve.Attributes["en"];
                                    if(attr_lang != null && attr_en != null)
                                    {mySolution.curvePath = new LocalizedString(attr_lang.InnerXml, attr_en.InnerXml);}
                                }
                                // Without a sound element, soundPrefix keeps the empty string from
                                // the Solution constructor.
                                if(sound != null)
                                {mySolution.soundPrefix      = sound.Attributes["id"].InnerXml;}
                                
                                myType.addSolution(mySolution.name, mySolution);
                            }
                        }
                        catalog.addType(myType.name, myType);
                    }
                }
                // Catalogs with the same name replace each other, so the last one in the file is
                // kept.
                mCatalogs[catalog.name] = catalog;
            }
        }
    }
    
    //parse IHMs configuration files
    private void ParseIHMs(string lXMLfilename)
    {
        XmlDocument lXMLdocument    = new XmlDocument();
        lXMLdocument.Load(lXMLfilename);
        if(lXMLdocument.DocumentElement.Name != "ihms")
        {
            Debug.LogError("ihm.xml : wrong document format!");
            return;
        }
        mIHMs = new Hashtable();
        
        XmlNodeList ihms            = lXMLdocument.DocumentElement.SelectNodes("ihm");
        // An ihm element is kept only when it has name, lang and en, and the last two form its
        // flag.
        for(var ihm=0; ihm<ihms.Count; ihm++)
        {
            XmlAttribute iname      = ihms[ihm].Attributes["name"];
            XmlAttribute attr_lang  = ihms[ihm].Attributes["lang"];
            XmlAttribute attr_en    = ihms[ihm].Attributes["en"];
            if(iname != null && attr_lang != null && attr_en != null)
            {
                LocalizedString flag     = new LocalizedString (attr_lang.InnerXml, attr_en.InnerXml);
                IHM myIHM           = new IHM (iname.InnerXml, flag);
                // Any of the three screens may come back null from ParseScreenMenu, in which case
                // the IHM getter for it logs on read.
                myIHM.home          = ParseScreenMenu(ihms[ihm].SelectSingleNode("home"    ));
                myIHM.catalog       = ParseScreenMenu(ihms[ihm].SelectSingleNode("catalog" ));
                myIHM.scenario      = ParseScreenMenu(ihms[ihm].SelectSingleNode("scenario"));
                // A repeated IHM name keeps the later element.
                mIHMs[myIHM.name]   = myIHM;
            }
        }
    }
    
    //parse a screen node
    private IHM.ScreenMenu ParseScreenMenu(XmlNode lNode)
    {
        // Accepts a null node, so a missing home, catalog or scenario element and an element
        // without a name both give null instead of a screen.
        XmlAttribute name      = lNode == null ? null : lNode.Attributes["name"];
        if (name == null)
            return null;
        IHM.ScreenMenu screen  = new IHM.ScreenMenu(name.InnerXml);

        // main fills backgroundPath and small fills iconPath, and each needs both lang and en to
        // be set.
        XmlNode background  = lNode.SelectSingleNode("main");
        XmlNode icon        = lNode.SelectSingleNode("small");

        if(background != null)
        {
            XmlAttribute attr_lang = background.Attributes["lang"];
            XmlAttribute attr_en   = background.Attributes["en"];
            if(attr_lang != null && attr_en != null)
            { screen.backgroundPath = new LocalizedString(attr_lang.InnerXml, attr_en.InnerXml); }
        }
        if(icon != null)
        {
            XmlAttribute attr_lang = icon.Attributes["lang"];
            XmlAttribute attr_en   = icon.Attributes["en"];
            if(attr_lang != null && attr_en != null)
            { screen.iconPath = new LocalizedString(attr_lang.InnerXml, attr_en.InnerXml); }
        }
        return screen;
    }
    
    //parse scenarios configuration files
    private void ParseScenarios(string lXMLfilename)
    {
        // Expected shape: a scenarios root of scenario elements whose solution children have a
        // name and optional menu and sound elements.
        XmlDocument lXMLdocument    = new XmlDocument();
        lXMLdocument.Load(lXMLfilename);
        
        if(lXMLdocument.DocumentElement.Name != "scenarios")
        { Debug.LogError("scenarios.xml : wrong document format!"); return; }
        
        mScenarios                  = new Hashtable();
        
        XmlNodeList scenarios   = lXMLdocument.DocumentElement.SelectNodes("scenario");
        for(var scen = 0; scen < scenarios.Count; scen ++)
        {
            XmlAttribute sName      = scenarios[scen].Attributes["name"];
            if(sName != null)
            {
                Scenario scenario   = new Scenario(sName.InnerXml);
                XmlNodeList solutions= scenarios[scen].SelectNodes("solution");
                for(var sol=0; sol<solutions.Count; sol++)
                {
                    XmlAttribute solName= solutions[sol].Attributes["name"];
                    if(solName != null)
                    {
                        // Unlike the SolutionConfig built from config.xml, this record has no type
                        // and no active flag and holds only display data.
                        Scenario.Solution mySolution = new Scenario.Solution(solName.InnerXml);
                        
                        XmlNode menu    = solutions[sol].SelectSingleNode("menu" );
                        XmlNode sound   = solutions[sol].SelectSingleNode("sound");
                        
                        // The menu element fills iconPath when it has both lang and en.
                        if(menu != null)
                        {
                            XmlAttribute attr_lang = menu.Attributes["lang"];
                            XmlAttribute attr_en   = menu.Attributes["en"];
                            if(attr_lang != null && attr_en != null)
                            { mySolution.iconPath = new LocalizedString(attr_lang.InnerXml, attr_en.InnerXml); }
                        }
                        if(sound != null)
                        { mySolution.soundPrefix= sound.Attributes["id"].InnerXml; }

                        scenario.addSolution(mySolution.name, mySolution);
                    }
                }
                // Scenarios with the same name replace each other in the table.
                mScenarios[scenario.name]   = scenario;
            }
        }
    }
    
    //AppConfig manage the complete application configuration
    public class AppConfig : Configuration
    {
        /// <summary>
        /// Both delays start at -1 in the constructor, so -1 means the file did not set them. The
        /// IHM delay is parsed as an integer and the shutdown delay as a float.
        /// </summary>
        protected   int mIHMDelay;
        protected float mShutdownDelay;
        protected CatalogConfig mCatalog;
        //dependance
        internal AppConfig(string pName) : base(pName)
        { mIHMDelay = -1; mCatalog = null; mShutdownDelay = -1; }
        //atribute
        public string ihmName{ get { return name; } }
        public int    ihmDelay { get{ return mIHMDelay; } internal set{ mIHMDelay = value; } }
        public float  shutdownDelay { get{ return mShutdownDelay; } internal set{ mShutdownDelay = value; } }
        //methods
        internal void   addScenario(string pName, ScenarioConfig pType)
        { addData (pName, pType); }
        /// <summary>
        /// Looks up a scenario by name in this object's own table, and a missing name gives null.
        /// </summary>
        public ScenarioConfig selectScenario(string pName)
        { return (ScenarioConfig) mDictionary[pName]; }
        public Hashtable scenarios{ get{ return data; } }
        /// <summary>
        /// Names in the order they were added, which is their order in config.xml, since the
        /// Hashtable itself has no defined order.
        /// </summary>
        public ArrayList scenarioNames{ get{ return keys; } }
        public int       scenarioCount{ get{ return count; } }
        /// <summary>
        /// Logs and returns null when read before ParseConfig reached its catalog section, or when
        /// that section was missing.
        /// </summary>
        public CatalogConfig catalog { get{ if(mCatalog == null){ Debug.LogError("Catalog configuration has not be initialized"); } return mCatalog; } internal set{ mCatalog = value; } }
        
        //CatalogConfig manage the catalog configuration of the application
        public class CatalogConfig : Configuration
        {
            //dependance
            internal CatalogConfig(string pName) : base(pName)
            {}
            //methods
            internal void   addType(string pName, TypeConfig pType)
            { addData (pName, pType); }
            public TypeConfig selectType(string pName)
            { return (TypeConfig) mDictionary[pName]; }
            /// <summary>
            /// Searches every type for the name and gives null when none holds it. Hashtable
            /// enumeration order is not defined, so when two types share a solution name either one
            /// may be returned.
            /// </summary>
            public SolutionConfig selectSolution(string pName)
            {
                foreach(TypeConfig myType in mDictionary.Values)
                {
                    if(myType.solutions.ContainsKey(pName))
                    { return myType.selectSolution(pName); }
                }
                return null;
            }
            public Hashtable types{ get{ return data; } }
            public ArrayList typeNames{ get{ return keys; } }
            public int       typeCount{ get{ return count; } }
            
        }
        
        //TypeConfig manage a type of solution in the catalog
        public class TypeConfig : Configuration
        {
            //dependance
            internal TypeConfig(string pName) : base(pName)
            {}
            //methods
            internal void   addSolution(string pName, SolutionConfig pSolution)
            { addData (pName, pSolution); }
            public SolutionConfig selectSolution(string pName)
            { return (SolutionConfig) mDictionary[pName]; }
            public Hashtable solutions{ get{ return data; } }
            public ArrayList solutionNames{ get{ return keys; } }
            public int       solutionCount{ get{ return count; } }
            
        }
            /// <summary>
            /// Inherits TypeConfig's solution table, so a scenario's solutions are stored and read
            /// through addSolution, selectSolution and solutionNames.
            /// </summary>
            public class ScenarioConfig : TypeConfig
            { internal ScenarioConfig(string pName) : base(pName) {} }
        
        //SolutionConfig manage the configuration of a solution for the application
        // Used by catalog and scenario
        public class SolutionConfig
        {
            /// <summary>
            /// Null for scenario solutions whose name is not in the catalog.
            /// </summary>
            protected TypeConfig mType;
            protected string mName;
            protected bool   mActive;
            protected LocalizedString mDocument;
            
            internal SolutionConfig(TypeConfig pType, string pName, bool pActive)
            { mType = pType; mName = pName; mActive = pActive; mDocument = null; }
            
            public TypeConfig type{ get{ return mType; } }
            public string     name { get{ return mName; } }
            public bool       isActive { get{ return mActive; } }
            /// <summary>
            /// Logs and returns null when config.xml gave no doc element with both lang and en for
            /// this solution.
            /// </summary>
            public LocalizedString document { get{ if(mDocument== null) {Debug.LogError("Solution configuration "+name+" has not be initialized"); } return mDocument; } internal set{ mDocument = value; }}
        }
    }
    
    //Catalog manage the catalog of solution allow to the user
    public class Catalog : Configuration
    {
        //dependance
        internal Catalog(string pName) : base(pName)
        {}
        //methods
        internal void   addType(string pName, Type pType)
        { addData (pName, pType); }
        public Type   selectType(string pName)
        { return (Type) mDictionary[pName]; }
        /// <summary>
        /// Same search as CatalogConfig.selectSolution: the first type in Hashtable order that
        /// holds the name wins, and null comes back when none does.
        /// </summary>
        public Solution selectSolution(string pName)
        {
            foreach(Type myType in mDictionary.Values)
            {
                if(myType.solutions.ContainsKey(pName))
                { return myType.selectSolution(pName); }
            }
            return null;
        }
        public Hashtable types{ get{ return data; } }
        public ArrayList typeNames{ get{ return keys; } }
        public int       typeCount{ get{ return count; } }
        //Type manage a catalog type of solution
        public class Type : Configuration
        {
            //dependance
            internal Type(string pName) : base(pName)
            {}
            //methods
            internal void   addSolution(string pName, Solution pSolution)
            { addData (pName, pSolution); }
            public Solution selectSolution(string pName)
            { return (Solution) mDictionary[pName]; }
            public Hashtable solutions{ get{ return data; } }
            public ArrayList solutionNames{ get{ return keys; } }
            public int       solutionCount{ get{ return count; } }
        }
        
        //Solution manage a solution from the catalog available for the application
        public class Solution
        {
            protected Type   mType;
            protected string mName;
            protected string mMarket;
            protected LocalizedString mIcon;
            protected LocalizedString mDescription;
            protected LocalizedString mCurve;
            protected string mSoundPrefix;

            /// <summary>
            /// Icon, description and curve start null and are filled only from complete elements,
            /// while soundPrefix starts empty rather than null.
            /// </summary>
            internal Solution(Type pType, string pName, string pMarket)
            {
                mType   = pType; mName = pName; mMarket = pMarket;
                mIcon   = null; mDescription = null;  mCurve = null;
                mSoundPrefix = string.Empty;
            }
            
            public Type   type{ get{ return mType; } }
            public string name { get{ return mName; } }
            public string market { get{ return mMarket; } }
            /// <summary>
            /// Each of these three getters logs an error naming the solution when read while null,
            /// then returns null.
            /// </summary>
            public LocalizedString iconPath { get{ if(mIcon == null){ Debug.LogError("Solution "+name+" has not be correctly initialized"); } return mIcon; } internal set{mIcon = value;} }
            public LocalizedString descriptionPath { get{ if(mDescription == null){ Debug.LogError("Solution "+name+" has not be correctly initialized"); } return mDescription; } internal set{mDescription = value;} }
            public LocalizedString curvePath { get{ if(mCurve == null){ Debug.LogError("Solution "+name+" has not be correctly initialized"); } return mCurve; } internal set{mCurve = value;} }
            /// <summary>
            /// Empty when the solution had no sound element.
            /// </summary>
            public string soundPrefix { get{ return mSoundPrefix; } internal set{mSoundPrefix = value;} }
        }
    }
    
    //IHM manage all information about one type of application
    public class IHM
    {
        protected string  	    mName;
        protected LocalizedString mFlag;
        protected ScreenMenu  mHome;
        protected ScreenMenu  mCatalog;
        protected ScreenMenu  mScenario;
        //dependance
        internal IHM(string pName, LocalizedString pFlag)
        {mName = pName; mFlag = pFlag; mHome = null; mCatalog = null; mScenario = null;}
        //attribute
        public string     name { get{ return mName; } }
        public LocalizedString flag{ get{ return mFlag; } }
        /// <summary>
        /// The three screen getters log when ParseScreenMenu returned null for that screen, and
        /// then return null.
        /// </summary>
        public ScreenMenu home { get{ if(mHome == null){ Debug.LogError("IHM "+name+" has not be correctly initialized"); }  return mHome; } internal set{mHome = value;}}
        public ScreenMenu catalog { get{ if(mCatalog == null){ Debug.LogError("IHM "+name+" has not be correctly initialized"); } return mCatalog; } internal set{mCatalog = value;}}
        public ScreenMenu scenario { get{ if(mScenario == null){ Debug.LogError("IHM "+name+" has not be correctly initialized"); } return mScenario; } internal set{mScenario = value;}}
        
        /// <summary>
        /// Built by ParseScreenMenu from a screen element. Background and icon are optional, and
        /// their getters log without the screen name when unset.
        /// </summary>
        public class ScreenMenu
        {
            protected string mName;
            protected LocalizedString mBackground;
            protected LocalizedString mIcon;
            
            internal ScreenMenu(string pName)
            {mName = pName; mBackground = null; mIcon = null;}
            
            public string     name { get{ return mName; } }
            public LocalizedString backgroundPath { get{ if(mBackground == null){ Debug.LogError("ScreenMenu has not be correctly initialized"); } return mBackground; } internal set{mBackground = value;} }
            public LocalizedString iconPath       { get{ if(mIcon == null){ Debug.LogError("ScreenMenu has not be correctly initialized"); } return mIcon; } internal set{mIcon = value;} }
        }
    }
    
    //Scenarios manage the scenario solutions list
    public class Scenario : Configuration
    {
        //dependance
        internal Scenario(string pName) : base(pName)
        {}
        //methods
        internal void   addSolution(string pName, Solution pType)
        { addData (pName, pType); }
        public Solution selectSolution(string pName)
        { return (Solution) mDictionary[pName]; }
        public Hashtable solutions{ get{ return data; } }
        public ArrayList solutionNames{ get{ return keys; } }
        public int       solutionCount{ get{ return count; } }
				
		/// <summary>
		/// Holds only the menu icon and sound prefix for one scenario solution, with no link to the
		/// catalog record of the same name.
		/// </summary>
		public class Solution
		{
            protected string  mName;
            protected LocalizedString mIcon;
            protected string mSoundPrefix;
            
            internal Solution(string pName)
            {
                mName = pName;
                mIcon = null;
                mSoundPrefix = string.Empty;
            }

            public string     name { get{ return mName; } }
            public LocalizedString iconPath { get{ if(mIcon == null){ Debug.LogError("Solution "+name+" has not be correctly initialized"); } return mIcon; } internal set{mIcon = value;} }
            public string soundPrefix { get{ return mSoundPrefix; } internal set{mSoundPrefix = value;} }
		}
    }
    
    //LocalizedString manage a localized string
    public class LocalizedString
    {
        /// <summary>
        /// Texts read from the lang and en attributes of an element; neither is checked for
        /// content.
        /// </summary>
        protected string mLANG;
        protected string mEN;
        
        internal LocalizedString(string pLang, string pEn)
        {mLANG = pLang; mEN = pEn;}
        
        public string lang { get{ return mLANG; } }
        public string en { get{ return mEN; } }
    }
    
    //Configuration is the basic of all configuration classes
    public class Configuration
    {
        /// <summary>
        /// mDictionary holds entries by name, and mKeys records each added name in insertion order
        /// because Hashtable keeps none.
        /// </summary>
        protected string mName;
        protected Hashtable mDictionary;
        protected ArrayList mKeys;
        
        //dependance
        protected Configuration(string pName)
        { mName = pName; mDictionary = new Hashtable(); mKeys = new ArrayList();}
        //attributes
        public string name
        { get{ return mName; } }
        /// <summary>
        /// These return the stored collections themselves, so subclasses that expose them publicly
        /// let callers change them.
        /// </summary>
        protected Hashtable data{ get{ return mDictionary; } }
        protected ArrayList keys{ get{ return mKeys; } }
        /// <summary>
        /// Counts the key list, not the table. Since addData overwrites the table but always
        /// appends the key, adding A, B, A gives a count of 3 while the table holds two entries.
        /// </summary>
        protected int       count{ get{ return mKeys.Count; } }
        //methods
        protected void addData(string pKey, System.Object pData)
        {mDictionary[pKey] = pData; mKeys.Add(pKey);}
    }
}
