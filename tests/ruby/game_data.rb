# Test data: a small game made of the stand-in's RPG classes (stubs/rgss.rb),
# the same names as the tests' sample BlacksmithCache. Run as a script, it
# writes the game's Data/*.rxdata files into the current folder.

def game_list(klass, names)
  list = [nil]
  names.each do |name|
    object = klass.new
    object.id, object.name = list.size, name
    object.description = name + '.' if object.respond_to?(:description=)
    list.push(object)
  end
  return list
end

def game_data
  system = RPG::System.new
  system.elements = ['', 'Fire', 'Ice']
  system.words.gold = 'Crowns'
  return { 'Weapons' => game_list(RPG::Weapon, ['Bronze Sword', 'Iron Sword', 'Steel Sword']),
    'Armors' => game_list(RPG::Armor, ['Bronze Shield', 'Iron Shield']),
    'Items' => game_list(RPG::Item, ['Potion', 'Iron Ore', 'Fire Gem']),
    'States' => game_list(RPG::State, ['Venom', 'Stun']),
    'System' => system }
end

if __FILE__ == $0
  Dir.mkdir('Data') unless File.directory?('Data')
  game_data.each do |name, value|
    File.open("Data/#{name}.rxdata", 'wb') {|file| Marshal.dump(value, file) }
  end
end
