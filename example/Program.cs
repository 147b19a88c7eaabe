/*
 * Runs a console walk-through of PacoteLocal against a freshly emptied DTCoruja.db, printing each
 * result. It creates a package, shows that a second package with the same invoice is refused, and
 * reads the first one back by its code. It then saves items, including a rescan of one, and lists
 * them. Next it seeds location types, saves a location config and reads it back joined to its
 * type. Last, it deletes the package with its items and closes the instance's context.
 */
using System;
using System.Linq;
using Coletor.LocalData;
using Coruja.Model;
using Utility.Entity;

namespace Example
{
    public class Program
    {
        public static void Main()
        {
            using (DTCorujaEntities context = new DTCorujaEntities())
            {
                // Deleting the file resets stored ids and invoices, so the invoice-repeat check
                // below sees only this run's data. The next DTCorujaEntities constructor
                // re-creates the tables.
                context.Database.EnsureDeleted();
            }
            PacoteLocal local = new PacoteLocal();

            // The padded invoice and code are stored trimmed, which is why the lookup by "CX-9"
            // below finds this package.
            var pacote = local.CriarPacote(new PacoteLocalModel() { NFSaida = " 000123 ", Codigo = " CX-9 ", Caixa = 1, Cliente = "Loja Centro" }).Result;
            Console.WriteLine("CriarPacote: Id " + pacote.Id);
            // The invoice matches the first package once that one is trimmed, so this call fails:
            // Result is null and Exceptions holds the reason, which the next line reads at index
            // 0.
            var repetido = local.CriarPacote(new PacoteLocalModel() { NFSaida = "000123", Codigo = "CX-10" });
            Console.WriteLine("CriarPacote again: Result " + (repetido.Result == null ? "null" : "set") + ", " + repetido.Exceptions[0].Message);
            Console.WriteLine("GetPacote CX-9: Id " + local.GetPacote(new PacoteLocalModel() { Codigo = "CX-9" }).Result.Id);

            local.SalvarItem(new PacoteItemLocalModel() { PacoteId = pacote.Id, CodigoBarra = "789001", Pedido = "P1 ", Produto = "Camisa ", Cor = "AZ ", Caixa = 1, Qtde = 2, Preco = 59.9m, Endereco = "A-01", QtdeValidado = 1 });
            local.SalvarItem(new PacoteItemLocalModel() { PacoteId = pacote.Id, CodigoBarra = "789002", Pedido = "P1 ", Produto = "Calça ", Cor = "PT ", Caixa = 1, Qtde = 1, Preco = 120m, Endereco = "A-02", QtdeValidado = 1 });
            // This repeats the first item's package, barcode, order and box, like the rescan the
            // tests check. That row takes the new location and validated count rather than gaining
            // a sibling, so the listing shows two items.
            local.SalvarItem(new PacoteItemLocalModel() { PacoteId = pacote.Id, CodigoBarra = "789001", Pedido = "P1 ", Caixa = 1, Endereco = "B-07", QtdeValidado = 2 });
            foreach (var i in local.GetPacoteAbertoItens(new PacoteItemLocalModel() { PacoteId = pacote.Id }).Result)
            {
                Console.WriteLine("Item " + i.Id + ": [" + i.Produto + "] [" + i.Cor + "] pedido [" + i.Pedido + "] " + i.CodigoBarra + " qtde " + i.Qtde + "/" + i.QtdeValidado + " em " + i.Endereco + " preço " + i.Preco + " NF " + i.NF_Saida + " chave " + i.ChaveNFE);
            }

            using (DTCorujaEntities context = new DTCorujaEntities())
            {
                context.EnderecoTipo.Add(new EnderecoTipo() { Descricao = "Prateleira", Ativo = true });
                context.EnderecoTipo.Add(new EnderecoTipo() { Descricao = "Antigo", Ativo = false });
                context.SaveChanges();
            }
            var tipos = local.GetEnderecosTipo().Result;
            Console.WriteLine("GetEnderecosTipo: " + string.Join(", ", tipos.Select(t => t.Id + " " + t.Descricao)));
            // tipos[0] is "Prateleira", because the inactive "Antigo" is left out of the list.
            local.SalvarEnderecoConfig(new EnderecoConfigModel() { QtdeEnd = 40, TipoId = tipos[0].Id });
            var config = local.GetEnderecoConfig().Result;
            Console.WriteLine("GetEnderecoConfig: Id " + config.Id + ", " + config.QtdeEnd + " locations of type " + config.Tipo.Descricao);

            // The package and its items go together, so the item count printed after the delete is
            // 0.
            Console.WriteLine("ApagarPacoteAberto: " + local.ApagarPacoteAberto(pacote).Result + ", items left " + local.GetPacoteAbertoItens(new PacoteItemLocalModel() { PacoteId = pacote.Id }).Result.Count);
            local.CloseAll();
        }
    }
}
