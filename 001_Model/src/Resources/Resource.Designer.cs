namespace Model.Resources {
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラス。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を再実行するか、または VS プロジェクトをビルドし直してください。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resource() {
        }
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Model.Resources.Resource", global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(Resource)).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、現在のスレッドのすべてのリソース検索に対する
        ///   CurrentUICulture プロパティをオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string CheeringResources {
            get {
                return ResourceManager.GetString("CheeringResources", resourceCulture);
            }
        }
        
        internal static string NameResource1 {
            get {
                return ResourceManager.GetString("NameResource1", resourceCulture);
            }
        }
        
        internal static string NameResource2 {
            get {
                return ResourceManager.GetString("NameResource2", resourceCulture);
            }
        }
        
        internal static string s000 {
            get {
                return ResourceManager.GetString("s000", resourceCulture);
            }
        }
        
        internal static string s001 {
            get {
                return ResourceManager.GetString("s001", resourceCulture);
            }
        }
        
        internal static string s002 {
            get {
                return ResourceManager.GetString("s002", resourceCulture);
            }
        }
        
        internal static string s003 {
            get {
                return ResourceManager.GetString("s003", resourceCulture);
            }
        }
        
        internal static string s004 {
            get {
                return ResourceManager.GetString("s004", resourceCulture);
            }
        }
        
        internal static string s005 {
            get {
                return ResourceManager.GetString("s005", resourceCulture);
            }
        }
        
        internal static string s006 {
            get {
                return ResourceManager.GetString("s006", resourceCulture);
            }
        }
        
        internal static string s007 {
            get {
                return ResourceManager.GetString("s007", resourceCulture);
            }
        }
        
        internal static string s008 {
            get {
                return ResourceManager.GetString("s008", resourceCulture);
            }
        }
        
        internal static string s009 {
            get {
                return ResourceManager.GetString("s009", resourceCulture);
            }
        }
        
        internal static string s010 {
            get {
                return ResourceManager.GetString("s010", resourceCulture);
            }
        }
        
        internal static string s011 {
            get {
                return ResourceManager.GetString("s011", resourceCulture);
            }
        }
        
        internal static string s012 {
            get {
                return ResourceManager.GetString("s012", resourceCulture);
            }
        }
        
        internal static string s013 {
            get {
                return ResourceManager.GetString("s013", resourceCulture);
            }
        }
        
        internal static string s014 {
            get {
                return ResourceManager.GetString("s014", resourceCulture);
            }
        }
        
        internal static string s015 {
            get {
                return ResourceManager.GetString("s015", resourceCulture);
            }
        }
        
        internal static string s016 {
            get {
                return ResourceManager.GetString("s016", resourceCulture);
            }
        }
        
        internal static string s021 {
            get {
                return ResourceManager.GetString("s021", resourceCulture);
            }
        }
        
        internal static string s022 {
            get {
                return ResourceManager.GetString("s022", resourceCulture);
            }
        }
        
        internal static string sk021 {
            get {
                return ResourceManager.GetString("sk021", resourceCulture);
            }
        }
        
        internal static string sk022 {
            get {
                return ResourceManager.GetString("sk022", resourceCulture);
            }
        }
        
        internal static string sk023 {
            get {
                return ResourceManager.GetString("sk023", resourceCulture);
            }
        }
        
        internal static string sk024 {
            get {
                return ResourceManager.GetString("sk024", resourceCulture);
            }
        }
        
        internal static string sk025 {
            get {
                return ResourceManager.GetString("sk025", resourceCulture);
            }
        }
        
        internal static string sk026 {
            get {
                return ResourceManager.GetString("sk026", resourceCulture);
            }
        }
        
        internal static string sk028 {
            get {
                return ResourceManager.GetString("sk028", resourceCulture);
            }
        }
        
        internal static string sk029 {
            get {
                return ResourceManager.GetString("sk029", resourceCulture);
            }
        }
        
        internal static string sk031 {
            get {
                return ResourceManager.GetString("sk031", resourceCulture);
            }
        }
        
        internal static string sk032 {
            get {
                return ResourceManager.GetString("sk032", resourceCulture);
            }
        }
        
        internal static string sk033 {
            get {
                return ResourceManager.GetString("sk033", resourceCulture);
            }
        }
        
        internal static string sk034 {
            get {
                return ResourceManager.GetString("sk034", resourceCulture);
            }
        }
        
        internal static string sk035 {
            get {
                return ResourceManager.GetString("sk035", resourceCulture);
            }
        }
        
        internal static string sk041 {
            get {
                return ResourceManager.GetString("sk041", resourceCulture);
            }
        }
        
        internal static string sk042 {
            get {
                return ResourceManager.GetString("sk042", resourceCulture);
            }
        }
        
        internal static string Unknown {
            get {
                return ResourceManager.GetString("Unknown", resourceCulture);
            }
        }
        
        internal static string v001 {
            get {
                return ResourceManager.GetString("v001", resourceCulture);
            }
        }
        
        internal static string v002 {
            get {
                return ResourceManager.GetString("v002", resourceCulture);
            }
        }
        
        internal static string v003 {
            get {
                return ResourceManager.GetString("v003", resourceCulture);
            }
        }
        
        internal static string v004 {
            get {
                return ResourceManager.GetString("v004", resourceCulture);
            }
        }
        
        internal static string v005 {
            get {
                return ResourceManager.GetString("v005", resourceCulture);
            }
        }
        
        internal static string v006 {
            get {
                return ResourceManager.GetString("v006", resourceCulture);
            }
        }
        
        internal static string v011 {
            get {
                return ResourceManager.GetString("v011", resourceCulture);
            }
        }
        
        internal static string v012 {
            get {
                return ResourceManager.GetString("v012", resourceCulture);
            }
        }
        
        internal static string v013 {
            get {
                return ResourceManager.GetString("v013", resourceCulture);
            }
        }
        
        internal static string v014 {
            get {
                return ResourceManager.GetString("v014", resourceCulture);
            }
        }
        
        internal static string v015 {
            get {
                return ResourceManager.GetString("v015", resourceCulture);
            }
        }
        
        internal static string v016 {
            get {
                return ResourceManager.GetString("v016", resourceCulture);
            }
        }
        
        internal static string v021 {
            get {
                return ResourceManager.GetString("v021", resourceCulture);
            }
        }
        
        internal static string v022 {
            get {
                return ResourceManager.GetString("v022", resourceCulture);
            }
        }
        
        internal static string vk021 {
            get {
                return ResourceManager.GetString("vk021", resourceCulture);
            }
        }
        
        internal static string vk022 {
            get {
                return ResourceManager.GetString("vk022", resourceCulture);
            }
        }
        
        internal static string vk023 {
            get {
                return ResourceManager.GetString("vk023", resourceCulture);
            }
        }
        
        internal static string vk024 {
            get {
                return ResourceManager.GetString("vk024", resourceCulture);
            }
        }
        
        internal static string vk025 {
            get {
                return ResourceManager.GetString("vk025", resourceCulture);
            }
        }
        
        internal static string vk031 {
            get {
                return ResourceManager.GetString("vk031", resourceCulture);
            }
        }
        
        internal static string vk032 {
            get {
                return ResourceManager.GetString("vk032", resourceCulture);
            }
        }
        
        internal static string vk033 {
            get {
                return ResourceManager.GetString("vk033", resourceCulture);
            }
        }
        
        internal static string vk034 {
            get {
                return ResourceManager.GetString("vk034", resourceCulture);
            }
        }
        
        internal static string vk035 {
            get {
                return ResourceManager.GetString("vk035", resourceCulture);
            }
        }
    }
}
