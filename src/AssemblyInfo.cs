namespace DeepL.Rpc.Glossary
{
    public class AssemblyInfo { }
}
